/*
 * Moves each cloud sprite in a loop from a start edge to an end edge, both derived from the first
 * and last clouds' positions. Start launches one coroutine per cloud. Each coroutine builds a
 * linear DOTween sequence toward the end edge. When that tween completes, the cloud snaps back to
 * the start edge and the coroutine is scheduled again after a one-second wait. The first pass is
 * shortened in proportion to the distance left, so every cloud keeps the same speed. The per-cloud
 * sequences are kept so stopCloud can pause them, and the two colour methods tint every cloud by
 * stage number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class CloudController : MonoBehaviour
{

    public int cloudOrderNo;
    public GameObject[] cloud;
    private Sequence[] sequence;
    public float moveSpeed;
    private float _defaultXPos;
    private float _lastXPos;
    private float _moveRange;

    void Start()
    {
        // Restart edge, 10 units past the first cloud; a cloud is snapped here after each pass.
        _defaultXPos = cloud[0].transform.localPosition.x + 10f;
        // End edge, 10 units before the last cloud; every tween moves toward this x.
        _lastXPos = cloud[cloud.Length - 1].transform.localPosition.x - 10f;
        // Full pass length, for example first cloud at 8 and last at -8 give edges 18 and -18 and
        // a range of 36; this equals the real distance only while the end edge is at or below zero
        // and the start edge at or above it.
        _moveRange = Mathf.Abs(_lastXPos) + _defaultXPos;
        // One sequence slot per cloud, kept for stopCloud.
        sequence = new Sequence[cloud.Length];

        // 動き始めのずらし移動分をtweenのseで行う
        for (int idx = 0; idx < cloud.Length; idx++)
        {
            // Passing true skips the one-second wait and shortens the first pass, so clouds
            // already spread across the screen start moving together.
            StartCoroutine(setTweenSequence(idx, true));
        }
    }

    void Update()
    {
        
    }

    public void initColor(int stage) {

        var cloudColor = new Vector4();
        switch(stage) {
            // Stages 1 to 3 share an alpha of 150/255; any other stage leaves the zero vector,
            // giving transparent black.
            case 1: cloudColor = new Vector4(255f / 255f, 255f / 255f, 255f / 255f, 150f / 255f); break;
            case 2: cloudColor = new Vector4(255f / 255f, 152f / 255f, 21f / 255f, 150f / 255f); break;
            case 3: cloudColor = new Vector4(45f / 255f, 50f / 255f, 105f / 255f, 150f / 255f); break;
        }
        for (int idx = 0; idx < cloud.Length; idx++) {
            cloud[idx].gameObject.GetComponent<SpriteRenderer>().color = cloudColor;
        }
    }

    /*
     * 雲を移動させる
     * **/
    private void startMoveCloud() {

        for (int idx = 0; idx < cloud.Length; idx++) {
            var cloudIdx = idx;
            var _diffRange = 0f;
            if (cloud[idx].transform.localPosition.x < 0f) {
                _diffRange = Mathf.Abs(_lastXPos) - cloud[idx].transform.localPosition.x;
            } else {
                _diffRange = Mathf.Abs(_lastXPos) + cloud[idx].transform.localPosition.x;
            }
            // Duration is moveSpeed scaled by the fraction of the full range still to travel.
            var _durationSpeed = moveSpeed / (_moveRange / _diffRange);

            cloud[idx].transform.DOLocalMoveX(_lastXPos, _durationSpeed)
            .OnComplete(() => {
                cloud[cloudIdx].transform.localPosition = new Vector2(_defaultXPos, cloud[cloudIdx].transform.localPosition.y);
                reStartMoveCloud(cloudIdx);
            });
        }
    }

    /*
     * 画面外に行ったらすまた最初から始める
     * **/
    private void reStartMoveCloud(int cloudIdx) {

        // Uses the full moveSpeed and queues the same move again each time it completes.
        cloud[cloudIdx].transform.DOLocalMoveX(_lastXPos, moveSpeed)
        .OnComplete(() => {
            reStartMoveCloud(cloudIdx);
        });
    }

    /*
     * tween回転中のステージの色を変更させるtween
     *  各雲にsrの色変更のtweenを登録して使用する
     * **/
    public void changeCloudColorTween(int toStage, float tweenTime) {

        var toColor = new Color();
        switch (toStage) {
            case 1: toColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 150f / 255f); break;
            case 2: toColor = new Color(255f / 255f, 152f / 255f, 21f / 255f, 150f / 255f); break;
            case 3: toColor = new Color(45f / 255f, 50f / 255f, 105f / 255f, 150f / 255f); break;
        }

        for (int idx = 0; idx < cloud.Length; idx++) {
            var cloudSprite = cloud[idx].GetComponent<SpriteRenderer>();
            // Tweens from the sprite's current colour to the stage colour over tweenTime; an
            // unknown stage fades toward transparent black.
            DOTween.To(() => cloudSprite.color, color => cloudSprite.color = color, toColor, tweenTime);
        }
    }

    /*
     * 雲のtweenを一旦止める
     * **/
    public void stopCloud() {
        // Each sequence holds its cloud's current pass; a cloud waiting at the start edge has its
        // next pass cancelled.
        StopAllCoroutines();
        // Pausing every sequence freezes clouds mid-pass; StopAllCoroutines above drops any
        // pending one-second restart.
        for(int idx = 0; idx < sequence.Length; idx++) {
            sequence[idx].Pause();
        }
    }

    /*
     * sequenceの設定
     * 引数に1個目のtweenであるか
     * **/
    private IEnumerator setTweenSequence(int cloudIdx, bool isFirst = false) {
        // Later passes wait one second at the start edge; the first call waits zero seconds, which
        // still yields until the next frame.
        yield return new WaitForSeconds(isFirst ? 0f : 1f);

        var _firstMoveSpeed = 0f;

        // A fresh sequence replaces the slot each pass, so stopCloud always pauses the current
        // one.
        sequence[cloudIdx] = DOTween.Sequence();

        float _diffRange;
        // The distance left is from the cloud's x to the end edge, for example x -4 with the end
        // at -18 gives 14, and x 9 gives 27.
        if (cloud[cloudIdx].transform.localPosition.x <= 0f) {
            _diffRange = Mathf.Abs(_lastXPos) - Mathf.Abs(cloud[cloudIdx].transform.localPosition.x);
        } else {
            _diffRange = Mathf.Abs(_lastXPos) + cloud[cloudIdx].transform.localPosition.x;
        }
        // With moveSpeed 10 and range 36, a cloud with 14 left takes about 3.9 seconds, the same
        // speed as a full 36-unit pass in 10 seconds.
        _firstMoveSpeed = moveSpeed * (_diffRange / _moveRange);
        sequence[cloudIdx].Append(cloud[cloudIdx].transform.DOLocalMoveX(_lastXPos, isFirst ? _firstMoveSpeed : moveSpeed).SetEase(Ease.Linear)
        .OnComplete(() => {
            // Only x is reset; y and z are kept, then the next pass is queued through a new
            // coroutine.
            cloud[cloudIdx].transform.localPosition = new Vector3(_defaultXPos, cloud[cloudIdx].transform.localPosition.y, cloud[cloudIdx].transform.localPosition.z);
            StartCoroutine(setTweenSequence(cloudIdx, false));
        }));
    }
}
