/*
 * Plays a tap-driven intro movie. _currentPhase starts at 1: a tap in phase 1 starts the player's
 * standby run, and a tap in phase 2 starts the attack standby. PlayerMovieAnimation advances the
 * phase when those animations finish. After the attack, startFireEffect launches the level-3
 * explosion row, knocks back the enemies at 0.45 s and starts darkening the screen at 1 s. Once
 * the screen is dark, the clouds and ground stop and the big explosion plays.
 */
using UnityEngine;

using DG.Tweening;

public class MovieController : MonoBehaviour
{

    [SerializeField]
    private GameObject objPlayer;

    [SerializeField]
    private GameObject objMovieFireExplosion;

    [SerializeField]
    private GameObject objMovieZako1;

    [SerializeField]
    private GameObject objExplosion;

    [SerializeField]
    private SpriteRenderer sprtBlack;

    [SerializeField]
    private Animator groundAnimator;

    [SerializeField]
    private CloudController cloudCtrl1;

    [SerializeField]
    private CloudController cloudCtrl2;

    [SerializeField]
    private CloudController cloudCtrl3;

    public GlobalData.LOCALIZE localize;

    private PlayerMovieAnimation _playerMovieAnimation;

    private MovieFireEffectController _movieFireEffectCtrl;

    /// <summary>
    /// Phases 1 and 2 react to taps, while 3 and 4 ignore them; PlayerMovieAnimation sets 2 and 3.
    /// </summary>
    private int _currentPhase;

    // Use this for initialization
    void Start ()
    {
        _currentPhase = 1;

        setTitleLogo();

        _playerMovieAnimation = objPlayer.GetComponent<PlayerMovieAnimation>();
        _movieFireEffectCtrl = objMovieFireExplosion.GetComponent<MovieFireEffectController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void tapScreen() {
        switch(_currentPhase){
            case 1:
                _playerMovieAnimation.standByMove();
                break;
            case 2:
                _playerMovieAnimation.attackStandBy();
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    private void setTitleLogo(){
        string path = "Images/Title/";
        string fileNm = path + "TitleLogo_us";
        string text = "〜Story of steel and explosion〜";
        switch(localize){
            case GlobalData.LOCALIZE.JP:
                fileNm = path + "TitleLogo_jp";
                text = "〜鋼鉄と爆炎の詩〜";
                break;
            case GlobalData.LOCALIZE.US:
                fileNm = path + "TitleLogo_us";
                text = "〜Story of steel and explosion〜";
                break;
            case GlobalData.LOCALIZE.CH:
                break;
            case GlobalData.LOCALIZE.KR:
                break;
        }

        
    }

    private void playerStandBy(){
    }

    public void setPhase(int phase){
        _currentPhase = phase;
    }

    public void startFireEffect(){
        // Rank 3 is the only rank whose branch in MovieFireEffectController spawns explosions.
        _movieFireEffectCtrl.startFireEffect(3);

        DOVirtual.DelayedCall(0.45f, () =>{
            clashAllZako();
        });


        DOVirtual.DelayedCall(1f, () =>{
            fadeBlackOut();
        });

    }

    public void fadeBlackOut(){
        // Tweens the overlay to black at 60% opacity over 2 s. Only when that ends do the clouds
        // and ground stop and the explosion start, so the explosion plays over a dimmed, still
        // scene.
        DOTween.To(() => sprtBlack.color, (Color color) => sprtBlack.color = color, new Color(0, 0, 0, 0.6f), 2)
        .OnComplete(() =>{
            cloudCtrl1.stopCloud();
            cloudCtrl2.stopCloud();
            cloudCtrl3.stopCloud();
            groundAnimator.Stop();


            explosionAnim();
        });
    }
    

    public void clashAllZako(){
        // Iterating a Transform visits only its direct children, so each enemy must sit directly
        // under objMovieZako1 with its own Animator.
        foreach(Transform ob in objMovieZako1.transform) {
            // The integer Random.Range excludes its max, so aniNum is 1–4, a random clash
            // animation for each enemy.
            int aniNum = UnityEngine.Random.Range(0, 4) + 1;
            Animator anim = ob.GetComponent<Animator>();
            anim.SetInteger("MovieClash", aniNum);
        }
    }

    public void explosionAnim(){
        objExplosion.GetComponent<Animator>().SetBool("Explosion", true);
    }

}
