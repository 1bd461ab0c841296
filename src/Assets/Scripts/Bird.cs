/*
 * Drives the player bird: constant horizontal speed, jumps from space or touch, capped upward
 * speed, and a win or lose response to collisions. Physics is switched off while the shared pause
 * flag is set. Start records the current scene name as the next level and lets remote settings
 * override the speed. Win, called from a level-end trigger, turns the next collision into a
 * victory instead of game over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Bird : MonoBehaviour {
    public float speedX;
    public float force;
    public float maxVelocityY;
    public GameObject gameOverManager;
    public GameObject victoryManager;
    public Rigidbody2D birdBody;
    private bool godMode = false;

    /// <summary>
    /// SceneLoader clears the flag before loading, so setting it here makes each level begin paused
    /// until something unpauses it.
    /// </summary>
    void Awake() {
        PauseManager.GAME_PAUSED = true;
    }

    void Start() {
        SceneLoader.nextLvlName = SceneManager.GetActiveScene().name;
        speedX = RemoteSettings.GetFloat("bird_speed_x", speedX);
    }

    void Update() {
        if (PauseManager.GAME_PAUSED == true){
            birdBody.simulated = false;
            return;
        }

        birdBody.simulated = true;

        if (Input.GetKeyDown(KeyCode.Space)) {
            Jump();
        }

        if (Input.touchCount > 0) {
            foreach(Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Began) {
                    Jump();
                }
            }
        }

        // Only upward speed is capped. Falling speed is left to physics.
        if (birdBody.velocity.y > maxVelocityY) {
            birdBody.velocity = new Vector2(birdBody.velocity.x, maxVelocityY);
        }
        
        birdBody.velocity = new Vector2(speedX, birdBody.velocity.y);
    }

    /// <summary>
    /// Zeroing vertical speed before the push gives every jump the same lift, whether the bird was
    /// rising or falling.
    /// </summary>
    public void Jump() {
        birdBody.velocity = new Vector2(speedX, 0);
        birdBody.AddForce(Vector2.up * force);
    }

    public void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag.Equals("Star")) {
            return;
        }

        if (godMode == true) {
            Victory(SceneLoader.nextLvlName);
        } else {
            gameOverManager.SetActive(true);
        }
    }

    /// <summary>
    /// When the given name equals the stored one, the completion label reads The End. The god-mode
    /// collision passes the stored name itself, so the label always changes on that path.
    /// </summary>
    public void Victory(string nextLvlName) {
        if (SceneLoader.nextLvlName == nextLvlName) {
            victoryManager.transform.Find("LevelCompletedText").GetComponent<Text>().text = "The End";
        }
        SceneLoader.nextLvlName = nextLvlName;
        victoryManager.SetActive(true);
    }

    public void Win() {
        godMode = true;
    }
}
