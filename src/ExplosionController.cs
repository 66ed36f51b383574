/*
 * Counts frames from when an explosion effect is created, and on one frame tells
 * GameSceneController that the effect has progressed. When no child particle system is still
 * alive, it destroys its own object. level must be set before Start, for example on the prefab. It
 * selects a 100-frame callback for levels 1 and 2 and a 30-frame callback for level 3.
 */
using UnityEngine;

/// <summary>
/// 爆発演出を計算して操作するクラス
/// </summary>
public class ExplosionController : MonoBehaviour {

    // 1=通常時
    // 2=ボスOneShotTime
    // 3=ボスOverKill
    public int level;

    int _callBackTime;
    int _instantiateProgressTime;

    void Start()
    {

        switch (level)
        {
            case 1:
                _callBackTime = 100;
                break;
            case 2:
                _callBackTime = 100;
                break;
            case 3:
                _callBackTime = 30;
                break;
            default:
                break;
        }

    }

    // Update is called once per frame
    void Update () {

        _instantiateProgressTime++;

        // The equality check fires on exactly one frame. An unknown level leaves _callBackTime at
        // 0, which the counter already passes on its first increment.
        if (_callBackTime  == _instantiateProgressTime)
        {
            GameObject.Find("ObjGame").GetComponent<GameSceneController>().finaFireAfterTran();

        }


        bool isDeath = true;

        // 現在生きいている子要素によって処理
        foreach (Transform child in gameObject.transform)
        {

            // Every child is expected to carry a ParticleSystem.
            if (child.GetComponent<ParticleSystem>().IsAlive())
            {
                isDeath = false;
                break;
            }
        }

        if (isDeath)
        {

            Destroy(gameObject);
        }
    }
}
