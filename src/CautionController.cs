/*
 * Shows the caution banner. startDispCaution activates the object, sets the Animator's DispCaution
 * flag and loops two line images that slide in opposite directions. dispCationAfter, the step that
 * follows the display, clears the flag, tells GameSceneController to continue, deactivates the
 * object and pauses the loop. The DOTween sequence is built once and afterwards only paused and
 * resumed.
 */
using UnityEngine;
using DG.Tweening;

public class CautionController : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private GameObject imgCautionLineInner1;

    [SerializeField]
    private GameObject imgCautionLineInner2;

    private Sequence _sequence;

    private float _defaultCautionLineInner1XPos;
    private float _defaultCautionLineInner2XPos;

    private static readonly int anim_DispCaution = Animator.StringToHash("DispCaution");

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// WaringUI表示
    /// </summary>
    public void startDispCaution()
    {
        this.gameObject.SetActive(true);

        // Falls back to the Animator on this object when none was assigned in the inspector.
        if (animator == null)
        {
            animator = this.gameObject.GetComponent<Animator>();
        }

        startCautionLineTween();

        animator.SetBool(anim_DispCaution, true);
    }

    public void dispCationAfter()
    {
        animator.SetBool(anim_DispCaution, false);

        // 表示後の動作
        GameObject.Find("ObjGame").GetComponent<GameSceneController>().cautionAfterTran();

        this.gameObject.SetActive(false);

        stopCautionLineTween();
    }

    public void playCautionSE()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_caution", 0f);
    }

    public void startCautionLineTween()
    {
        // The sequence is built on the first call only; later calls resume the paused one, so the
        // default x positions are those read on the first call.
        if (_sequence == null)
        {
            _sequence = DOTween.Sequence();

            // ライン移動
            float x = 150f;
            float tweenTime = 0.3f;

            _defaultCautionLineInner1XPos = imgCautionLineInner1.transform.localPosition.x;
            _defaultCautionLineInner2XPos = imgCautionLineInner2.transform.localPosition.x;

            _sequence.Append(imgCautionLineInner1.transform
                .DOLocalMoveX(x, tweenTime).SetEase(Ease.Linear)).Join(imgCautionLineInner2.transform
                .DOLocalMoveX(-x, tweenTime).SetEase(Ease.Linear)).Append(imgCautionLineInner1.transform
                .DOLocalMoveX(_defaultCautionLineInner1XPos, .0f).SetEase(Ease.Linear)).Join(imgCautionLineInner2.transform
                .DOLocalMoveX(_defaultCautionLineInner2XPos, .0f).SetEase(Ease.Linear))
                .SetLoops(-1);

        }
        else
        {
            _sequence.Play();
        }
    }

    public void stopCautionLineTween()
    {
        // Pausing keeps the sequence alive for the next startCautionLineTween; it relies on that
        // method having built _sequence first.
        _sequence.Pause();
    }
}
