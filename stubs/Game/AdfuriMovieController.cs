// Stand-in for the game-side wrapper of the ADFURIKUN rewarded-movie SDK. Its flags are raised by
// AdfurikunMovieRewardUtility and read and cleared by GameSceneController.Update.
using UnityEngine;

public class AdfuriMovieController : SingletonMonoBehaviour<AdfuriMovieController>
{
    public enum MOVIE_TYPE
    {
        CONTINUE,
        SCORE_UP
    }

    public MOVIE_TYPE movieType = MOVIE_TYPE.CONTINUE;
    public bool viewMovieNow = false;
    public bool viewMovieFinished = false;
    public bool compMovieStatus = false;

    public bool isPreparedMovieReward()
    {
        return AdfurikunMovieRewardUtility.instance.isPreparedMovieReward();
    }

    public void playMovieAd()
    {
        Debug.Log("[ad] movie ad for " + movieType);
        AdfurikunMovieRewardUtility.instance.playMovieReward();
    }
}
