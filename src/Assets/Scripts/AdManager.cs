/*
 * Keeps one ad object alive across scenes, starts the Unity Ads service, and shows an ad whose
 * outcome is passed to a callback supplied by the caller.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    /// <summary>
    /// The first instance survives scene loads. Any later copy placed in another scene destroys
    /// itself, so instance keeps pointing at the original.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    /// <summary>
    /// The handler always receives a result: from the ad service after the ad ends, or Failed at
    /// once when no ad is ready.
    /// </summary>
    public static void ShowAd(System.Action<ShowResult> handle)
    {
        if (Advertisement.IsReady())
        {
            string placementId = string.Empty;
            ShowOptions options = new ShowOptions();
            options.resultCallback = handle;
            Advertisement.Show(placementId, options);
        }
        else
        {
            Debug.Log("Advertisement was not ready, ommit.");
            handle(ShowResult.Failed);
        }
    }
}
