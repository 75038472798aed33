/*
 * Adds score on every collision, scaled by impact speed. The multiplier is 5 when levelCurrent is
 * -1, and a hit on a checkpoint adds a flat 2.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour {
    int freeRideMultiplier = 1;

	// Use this for initialization
	void Start () {
        if(PlayerPrefs.GetInt("levelCurrent") == -1)
        {
            freeRideMultiplier = 5;
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        // The int cast applies before the division, so this is integer division. A speed of 37.8
        // gives 37 / 10 = 3, or 15 with the multiplier of 5. Hits slower than 10 score nothing.
        GameController.Instance.GameCanvas.scoresOnCurrentLevel += (int) collision.relativeVelocity.magnitude / 10 * freeRideMultiplier;
        if (collision.gameObject.CompareTag("CheckPoint"))
            GameController.Instance.GameCanvas.scoresOnCurrentLevel += 2;
    }
}
