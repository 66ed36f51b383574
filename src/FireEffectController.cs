/*
 * Turns an attack rank into a visual effect. startFireEffect dispatches ranks 1 to 3 to their
 * handlers, and only the rank 3 handler creates anything: a level 3 explosion prefab made a child
 * of this object. Ranks 1 and 2, and any other value, produce no effect.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// ユニティちゃんの攻撃実行時のタイミングでエフェクトを生成するクラス
/// </summary>
public class FireEffectController : MonoBehaviour {



    [SerializeField]
    GameObject objExplosionLv1_Prfb = null;

    [SerializeField]
    GameObject objExplosionLv2_Prfb = null;

    [SerializeField]
    GameObject objExplosionLv3_Prfb = null;

    void Start()
    {
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 攻撃ボタン押下時に攻撃ランク応じてエフェクトを実行する
    /// </summary>
    public void startFireEffect(int attackRank = 1)
    {
        // With no argument the rank defaults to 1, whose handler does nothing.
        switch (attackRank)
        {
            case 1:

                attackRank1();
                break;

            case 2:

                attackRank2();
                break;

            case 3:

                attackRank3();
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// タイミング評価BAD時起動する
    /// </summary>
    void attackRank1()
    {


    }

    /// <summary>
    /// タイミング評価GOOD時起動する
    /// </summary>
    void attackRank2()
    {

    }

    /// <summary>
    /// タイミング評価VERYGOOD時起動する　爆発型のエフェクトを表示する
    /// </summary>
    void attackRank3()
    {
        instantiateExplosion(3);
    }

    /// <summary>
    /// 指定レベルの爆発エフェクトを生成する
    /// </summary>
    /// <param name="level">ExplosionPrefabのこと 1=通常時,2=ボスOneShotTime,3=ボスOverKill</param>
    void instantiateExplosion(int level)
    {
        GameObject instanceExplosion = null;
        // Levels 1 to 3 select the matching serialized prefab.
        switch (level) {
            case 1:
                instanceExplosion = Instantiate(objExplosionLv1_Prfb) as GameObject;
                break;
            case 2:
                instanceExplosion = Instantiate(objExplosionLv2_Prfb) as GameObject;
                break;
            case 3:
                instanceExplosion = Instantiate(objExplosionLv3_Prfb) as GameObject;
                break;
            default:

                break;
        }

        // 生成したエフェクトを自身の子要素にする
        instanceExplosion.transform.SetParent(gameObject.transform, false);

    }
}
