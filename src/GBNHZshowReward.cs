/*
 * Fetches a Heyzap incentivized ad when the object wakes, then polls for it on an unscaled timer.
 * It shows the ad once it is available, or gives up after the timeout, and in both cases tells the
 * button to end loading and destroys itself. A display listener registered in Start pauses time
 * and audio while the ad is on screen. On hide, it restores them and adds 500 coins.
 */
using UnityEngine;
using Heyzap;

public class GBNHZshowReward : MonoBehaviour
{
    public GameObject btn;
    public int rewardType;

    /// <summary>
    /// Set when the game was already paused as the ad appeared, so PauseOff returns to paused
    /// instead of resuming.
    /// </summary>
    bool isPause;

    private float t;
    private bool showOnEnable = true;

    /// <summary>
    /// Seconds to wait for an ad before giving up; polling starts only once fewer than 2 remain.
    /// </summary>
    private float loadtime = 3.5f;
    private float updatetime = 10000f;


    void Awake()
    {
        loadtime = 3.5f;
        updatetime = 10000f;
        ShowReward();
    }

	void Start () 
    { 
        HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
        {
        
            if (adState.Equals("show"))
            {
                PauseOn();
            }
            if (adState.Equals("hide"))
            {
                PauseOff();

                // Adds 500 to both the menu's and the game canvas's money, then shows the menu's
                // total in the canvas text.
                if (rewardType == 0) // coins
                {
                    FindObjectOfType<menuController>().money += 500;
                    GameController.Instance.GameCanvas.money += 500;
                    GameController.Instance.GameCanvas.moneytext.text = FindObjectOfType<menuController>().money.ToString();
                }
                else if (rewardType == 1)
                {
                    FindObjectOfType<menuController>().money += 500;
                    GameController.Instance.GameCanvas.money += 500;
                    GameController.Instance.GameCanvas.moneytext.text = FindObjectOfType<menuController>().money.ToString();
                }
            }
            
            if (adState.Equals("click"))
            {
            }
            if (adState.Equals("failed"))
            {
            }
            if (adState.Equals("available"))
            {
            }
            if (adState.Equals("fetch_failed"))
            {
            }
            if (adState.Equals("audio_starting"))
            {
            }
            if (adState.Equals("audio_finished"))
            {
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

    private void PauseOn()
    {
        if (Time.timeScale == 0f) isPause = true;
        Time.timeScale = 0f;
        AudioListener.volume = 0;
    }
    
    private void PauseOff ()
    {
        Time.timeScale = 1f;
        // Re-applies the pause that PauseOn recorded, then clears the flag for the next ad.
        if (isPause)
        {
            Time.timeScale = 0f;
            isPause = false;
        }
        AudioListener.volume = 1f;
    }

    public void ShowReward()
    {
        t = loadtime;
        HZIncentivizedAd.Fetch();
    }


    void Update()
    {
        // Unscaled time keeps the countdown running while timeScale is 0. With loadtime 3.5,
        // polling begins 1.5 s after the fetch and gives up at 3.5 s.
        t -= Time.unscaledDeltaTime;

        if (t < 2f)
        {
            if (t < 0f)
            {
                btn.GetComponent<GBNHZbtnReward>().EndLoading();
                Destroy(gameObject);
            }

            if (HZIncentivizedAd.IsAvailable())
            {
                // Moves t far above 2 so the polling branch no longer triggers.
                t = updatetime;
                HZIncentivizedAd.Show();
                btn.GetComponent<GBNHZbtnReward>().EndLoading();
                Destroy(gameObject);
            }

        }
    }
}
