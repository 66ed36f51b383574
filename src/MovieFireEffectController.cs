/*
 * Spawns a row of explosion prefabs for the intro movie. startFireEffect schedules five callbacks
 * 0.15 s apart, at 0, 0.15, 0.3, 0.45 and 0.6 s. For rank 3, each callback instantiates the
 * level-3 prefab, and its call number is mapped through getDispPos to a DISP_POS slot and then to
 * an x position.
 */
using UnityEngine;

using DG.Tweening;

public class MovieFireEffectController : MonoBehaviour
{

    [SerializeField]
    private GameObject objExplosionLv1_Prfb;

    [SerializeField]
    private GameObject objExplosionLv2_Prfb;

    [SerializeField]
    private GameObject objExplosionLv3_Prfb;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public enum DISP_POS{
        POS_X_1,
        POS_X_2,
        POS_X_3,
        POS_X_4,
        POS_X_5,
    }

    public void startFireEffect(int attackRank = 1){
        // All five lambdas share this one captured variable, so each callback increments the value
        // the next one reads, giving the call numbers 1 to 5.
        int num = 1;
        float delaySecond = 0f;
        for(int i = 0; i < 5; i++){
            DOVirtual.DelayedCall(delaySecond, () =>{
                switch(attackRank){
                    case 1:
                        attackRank1();
                        break;
                    case 2:
                        attackRank2();
                        break;
                    case 3:
                        attackRank3(num);
                        break;
                }

                num++;
            });
            delaySecond += 0.15f;
        }
        num = 1;
    }

    private void attackRank1(){
    }

    private void attackRank2(){
    }

    private void attackRank3(int num){
        instantiateExplosion(3, num);
    }

    private void instantiateExplosion(int level, int num){
        GameObject ob = null;

        switch(level){
            case 1:
                ob = Instantiate(objExplosionLv1_Prfb);
                break;
            case 2:
                ob = Instantiate(objExplosionLv2_Prfb);
                break;
            case 3:
                ob = Instantiate(objExplosionLv3_Prfb);
                break;
        }

        // The position is set before parenting, and SetParent with false keeps local values, so
        // the x, 0 coordinates become the position relative to this object.
        ob.transform.localPosition = getInstantiatePos(getDispPos(num));
		ob.transform.SetParent(gameObject.transform, false);
    }

    /// <summary>
    /// Maps calls 1–5 to slots 2,5,1,4,3, so the explosions land at x = -1.5, 6, -4, 3.5, 1 and
    /// jump across the row; any other number falls back to POS_X_1.
    /// </summary>
    private DISP_POS getDispPos(int num){
        DISP_POS dispPos = DISP_POS.POS_X_1;

        switch(num){
            case 1:
                dispPos = DISP_POS.POS_X_2;
                break;
            case 2:
                dispPos = DISP_POS.POS_X_5;
                break;
            case 3:
                dispPos = DISP_POS.POS_X_1;
                break;
            case 4:
                dispPos = DISP_POS.POS_X_4;
                break;
            case 5:
                dispPos = DISP_POS.POS_X_3;
                break;
        }
        return dispPos;
    }

    /// <summary>
    /// The slots are 2.5 units apart, from -4 to 6, all at y 0.
    /// </summary>
    Vector2 getInstantiatePos(DISP_POS dispPos){
        Vector2 pos;
        float x = 0f;
        switch(dispPos){
            case DISP_POS.POS_X_1:
                x = -4f;
                break;
            case DISP_POS.POS_X_2:
                x = -1.5f;
                break;
            case DISP_POS.POS_X_3:
                x = 1f;
                break;
            case DISP_POS.POS_X_4:
                x = 3.5f;
                break;
            case DISP_POS.POS_X_5:
                x = 6f;
                break;
        }

        pos = new Vector2(x, 0);

        return pos;
    }

}
