using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Sits on the level camera. Damage asks it for one interstitial on a win or a fall, unless the ads
/// were removed.
/// </summary>
public class AdsManager : MonoBehaviour {

    public void ShowInterstitial()
    {
        Advertisement.Show("video");
    }
}
