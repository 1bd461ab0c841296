/*
 * Marks the end of a level. Entering puts the bird into win mode, so a later collision counts as
 * victory. Leaving unlocks the named next level, records it as last unlocked, and shows the
 * victory screen. The collider must belong to a Bird.
 */
using UnityEngine;

public class UnlockNextLvl : MonoBehaviour
{
    [SerializeField]
    public string nextLvlName = string.Empty;
    
    public void OnTriggerExit2D(Collider2D coll) {
        if (!string.IsNullOrEmpty(nextLvlName))
        {
            PlayerPrefs.SetInt(nextLvlName + "_unlocked", 1);
            PlayerPrefs.SetString("last_unlocked", nextLvlName);
        }
        coll.GetComponent<Bird>().Victory(nextLvlName);
    }

    public void OnTriggerEnter2D(Collider2D coll) {
        coll.GetComponent<Bird>().Win();
    }
}
