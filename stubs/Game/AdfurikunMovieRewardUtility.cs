// Stand-in for the ADFURIKUN rewarded-movie SDK: a movie is ready at once and is always watched to
// the end, which it reports to AdfuriMovieController as the SDK's callbacks would.
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
    public static readonly AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();

    public bool isPreparedMovieReward()
    {
        return true;
    }

    /// <summary>
    /// Started, reward earned, closed: GameSceneController.Update acts once viewMovieNow and
    /// viewMovieFinished are both set and then reads compMovieStatus, so the reward is set
    /// before the movie is reported finished.
    /// </summary>
    public void playMovieReward()
    {
        Debug.Log("[ad] movie ad played to the end, reward earned");
        AdfuriMovieController ctrl = SingletonMonoBehaviour<AdfuriMovieController>.Instance;
        ctrl.viewMovieNow = true;
        ctrl.compMovieStatus = true;
        ctrl.viewMovieFinished = true;
    }
}
