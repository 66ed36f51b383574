// Stand-in for the Crisp cross-promotion banner on the title: prints which language's banner it shows.
using UnityEngine;

public class CrispBannerController : MonoBehaviour
{
    public void dispBanner()
    {
        Debug.Log("[banner] crisp banner " + GlobalData.Instance.localize);
    }
}
