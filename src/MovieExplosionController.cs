/*
 * Removes a spent explosion effect: every frame it checks the particle systems on its direct
 * children and destroys its own object as soon as none of them is alive.
 */
using UnityEngine;


using DG.Tweening;

public class MovieExplosionController : MonoBehaviour
{

	public int level;
    // Use this for initialization
    void Start ()
    {
        switch(level){
            case 1:
                _callBackTime = 100;
                break;
            case 2:
                _callBackTime = 100;
                break;
            case 3:
                _callBackTime = 30;
                break;
        }
    }

    private int _callBackTime;
    private int _instantiateProgressTime;

    // Update is called once per frame
    void Update ()
    {
        _instantiateProgressTime++;
        
        bool isEmitted = true;
        // Every child needs a ParticleSystem, and one live child is enough to keep the object;
        // with no children at all it is destroyed on the first Update.
        foreach(Transform ob in gameObject.transform) {
            if(ob.GetComponent<ParticleSystem>().IsAlive()){
                isEmitted = false;
                break;
            }
        }
        if (isEmitted){
            Destroy(gameObject);
        }

    }
}
