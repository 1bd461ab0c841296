/*
 * Opens the configured address in the system browser, for use from a UI button.
 */
using UnityEngine;

public class GoToURL : MonoBehaviour
{
    [SerializeField]
    public string url;

    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
