// Stand-in for the game's ad service (AdMob interstitials), which is not rebuilt here: it only says
// that an interstitial ad shows.
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public void showAdmobInter()
    {
        Debug.Log("[ad] an interstitial ad shows");
    }
}
