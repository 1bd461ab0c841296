/*
 * Requests a full-screen 480 by 800 resolution when the object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetResolution : MonoBehaviour
{
    void Start()
    {
        Screen.SetResolution(480, 800, true);
    }
}
