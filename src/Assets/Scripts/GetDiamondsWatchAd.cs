/*
 * Rewards the player for watching an ad: 10 diamonds for a finished ad, 1 for a skipped one, and 1
 * when the ad fails or was not ready, since AdManager then reports Failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GetDiamondsWatchAd : MonoBehaviour
{
    public void WatchAd()
    {
        AdManager.ShowAd(GetDiamondsHandle);
    }

    private void GetDiamondsHandle(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Diamonds.AddAmountOfDiamonds(10);
                break;
            case ShowResult.Skipped:
                Diamonds.AddAmountOfDiamonds(1);
                break;
            case ShowResult.Failed:
                Diamonds.AddAmountOfDiamonds(1);
                break;
        }
    }
}
