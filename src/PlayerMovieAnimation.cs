/*
 * Relays the movie player's animations: standByMove and attackStandBy raise animator flags, and
 * the matching After methods clear them and advance MovieController's phase.
 */
using UnityEngine;

using DG.Tweening;

public class PlayerMovieAnimation : MonoBehaviour
{
    [SerializeField]
    private GameObject objMain;

    private MovieController _movieCtrl;

    private Animator _animator;

    // Use this for initialization
    void Start ()
    {
        _animator = gameObject.GetComponent<Animator>();
        _movieCtrl = objMain.GetComponent<MovieController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void standByMove(){
        _animator.SetBool("MovieRunStandby", true);
    }

    public void standByMoveAfter() {
        _animator.SetBool("MovieRunStandby", false);
        _movieCtrl.setPhase(2);
    }

    public void attackStandBy(){
        _animator.SetBool("MovieRunAttackStandby", true);
    }

    public void attackStandByAfter() {
        _animator.SetBool("MovieRunAttackStandby", false);
        // The fire effect starts with the default rank; setting phase 3 afterwards makes further
        // taps do nothing in MovieController.
        _movieCtrl.startFireEffect();
        _movieCtrl.setPhase(3);
    }
}
