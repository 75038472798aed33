/*
 * Runs the bike shop menu, saving money, the committed bike (idPlane), owned flags and per-bike
 * upgrade levels in PlayerPrefs. Awake loads saved state, and LoadStats redraws stat bars and
 * prices at Start and after every browse, upgrade or purchase. Update refreshes the money, price
 * and buy button each frame. Buy and _Buy deduct money and call Save at once. Money comes from the
 * same "scores" key that tgGame.Save adds level scores to.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class menuController : MonoBehaviour {
    /// <summary>
    /// Static, so it survives scene reloads; zero means unset, and it holds the
    /// realtimeSinceStartup of the first Awake or of the last timed ShowNow in UpgradeButton.
    /// </summary>
    private static float lastAds;

    /// <summary>
    /// Indexed like planes; its base values are defaults for unsaved stats and its max values cap
    /// upgrades.
    /// </summary>
    public Purchase[] bikes;

    public Image speedPanel, accelerationPanel, handlingPanel;
    public Image maxSpeedPanel, maxAccelerationPanel, maxHandlingPanel;
    public Text speedPrice, accelerationPrice, handlingPrice;

    public int money;
    /// <summary>
    /// idPlane is the saved choice and selectedPlane the bike being browsed; they differ until _Buy
    /// commits the browsed one.
    /// </summary>
    public int idPlane;
    public int selectedPlane;
    public GameObject box;
    public GameObject[] planes;
    public int[] planePrice;
    public bool[] boughtModels;
    public Text moneyText, btnText;
    public GameObject price;
    public Text priceText;
    public Button btnBuy;

    public int[] upgradePrices;

    void Awake()
    {
        idPlane = selectedPlane = PlayerPrefs.GetInt("idPlane");
        for (int i = 0; i < planes.Length; i++)
        {
            planes[i].SetActive(false);
        }
        planes[idPlane].SetActive(true);

        money = PlayerPrefs.GetInt("scores");
        for (int i = 0; i < boughtModels.Length; i++)
        {
            // Any nonzero saved value counts as owned; Save writes 1 or 0.
            boughtModels[i] = !(PlayerPrefs.GetInt("boughtModel_" + i) == 0);
            // Bike 0 is owned even without a saved flag.
            if (i == 0)
            {
                boughtModels[i] = true;
            }
        }

        // Only the first Awake of the run sets the start time, so the 120-second wait counts from
        // the first menu load, not from each reload.
        if (lastAds == 0)
        {
            lastAds = Time.realtimeSinceStartup;
        }
    }

    // Use this for initialization
    void Start() {
        LoadStats();
    }

    // Update is called once per frame
    void Update() {
        moneyText.text = money.ToString();
        priceText.text = "PRICE: " + planePrice[selectedPlane];
        // Owned but not committed shows "SELECT", owned and committed shows "SELECTED", and not
        // owned shows the price and "BUY".
        if(boughtModels[selectedPlane])
        {
            price.SetActive(false);
            if (selectedPlane != idPlane)
            {
                btnText.text = "SELECT";

                btnBuy.interactable = true;
            }
            else
            {
                btnText.text = "SELECTED";

                btnBuy.interactable = true;
            }
        }
        else
        {
            btnBuy.interactable = true;


            btnText.text = "    BUY";
            price.SetActive(true);
        }

    }

    public void _Play(int raceId) {
        PlayerPrefs.SetInt("raceId", raceId);
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Wraps the browsed index: with 4 planes, -1 becomes 3 and 4 becomes 0. Nothing is saved here.
    /// </summary>
    public void _ChangePlane(int side) {
        selectedPlane += side;

        if (selectedPlane < 0) {
            selectedPlane = planes.Length - 1;
        }
        if (selectedPlane > (planes.Length - 1)) {
            selectedPlane = 0;
        }

        foreach (GameObject plane in planes) {
            plane.SetActive(false);
        }

        planes[selectedPlane].SetActive(true);

        LoadStats();
    }

    public void LoadStats()
    {
        // Saved upgrade level for this bike, or its base value if never upgraded.
        int speed = PlayerPrefs.GetInt("bike" + selectedPlane + "_speed", bikes[selectedPlane].baseSpeed);
        int acceleration = PlayerPrefs.GetInt("bike" + selectedPlane + "_acceleration", bikes[selectedPlane].baseAcceleration);
        int handling = PlayerPrefs.GetInt("bike" + selectedPlane + "_handling", bikes[selectedPlane].baseHandling);

        // Bar width is level over the number of prices, kept between 0.2 of one step and full:
        // with 5 prices, level 2 gives 0.4 and level 0 gives 0.04. The cap bars below are not
        // clamped.
        float scaleSpeed = Mathf.Clamp((float) speed / upgradePrices.Length, 0.20f / upgradePrices.Length, 1);
        float scaleAcceleration = Mathf.Clamp((float) acceleration / upgradePrices.Length, 0.20f / upgradePrices.Length, 1);
        float scaleHandling = Mathf.Clamp((float) handling / upgradePrices.Length, 0.20f / upgradePrices.Length, 1);

        speedPanel.rectTransform.localScale = new Vector2(scaleSpeed, 1);
        accelerationPanel.rectTransform.localScale = new Vector2(scaleAcceleration, 1);
        handlingPanel.rectTransform.localScale= new Vector2(scaleHandling, 1);


        maxSpeedPanel.rectTransform.localScale = new Vector2((float)bikes[selectedPlane].maxSpeed / upgradePrices.Length, 1);
        maxAccelerationPanel.rectTransform.localScale = new Vector2((float)bikes[selectedPlane].maxAcceleration / upgradePrices.Length, 1);
        maxHandlingPanel.rectTransform.localScale = new Vector2((float)bikes[selectedPlane].maxHandling / upgradePrices.Length, 1);

        // Price labels show only for owned bikes, and the lines below hide any whose stat is
        // already at its cap.
        if (boughtModels[selectedPlane] == true)
        {
            speedPrice.gameObject.SetActive(true);
            accelerationPrice.gameObject.SetActive(true);
            handlingPrice.gameObject.SetActive(true);
        }
        else
        {
            speedPrice.gameObject.SetActive(false);
            accelerationPrice.gameObject.SetActive(false);
            handlingPrice.gameObject.SetActive(false);
        }

        if (speed >= bikes[selectedPlane].maxSpeed) speedPrice.gameObject.SetActive(false);
        if (acceleration >= bikes[selectedPlane].maxAcceleration) accelerationPrice.gameObject.SetActive(false);
        if (handling >= bikes[selectedPlane].maxHandling) handlingPrice.gameObject.SetActive(false);

        // upgradePrices[level] is the cost of the next step; the bound check keeps a level at or
        // past the array's end from indexing out of range.
        if (speed < upgradePrices.Length) speedPrice.text = upgradePrices[speed].ToString();
        if (acceleration < upgradePrices.Length) accelerationPrice.text = upgradePrices[acceleration].ToString();
        if (handling < upgradePrices.Length) handlingPrice.text = upgradePrices[handling].ToString();
        
    }
    /// <summary>
    /// Reads the stat's level, stops at its cap, and on a successful Buy stores level + 1 and
    /// redraws. Returning at the cap also skips the timed ShowNow below; a failed Buy does not.
    /// </summary>
    public void UpgradeButton(string buttonName)
    {
        switch (buttonName)
        {
            case "speed":
                {
                    int speed = PlayerPrefs.GetInt("bike" + selectedPlane + "_speed", bikes[selectedPlane].baseSpeed);
                    if (speed >= bikes[selectedPlane].maxSpeed) return;
                    if (Buy(upgradePrices[speed]))
                    {
                        PlayerPrefs.SetInt("bike" + selectedPlane + "_speed", speed + 1);
                        LoadStats();
                    }
                    
                    break;
                }
            case "acceleration":
                {
                    int acceleration = PlayerPrefs.GetInt("bike" + selectedPlane + "_acceleration", bikes[selectedPlane].baseAcceleration);
                    if (acceleration >= bikes[selectedPlane].maxAcceleration) return;
                    if (Buy(upgradePrices[acceleration]))
                    {
                        PlayerPrefs.SetInt("bike" + selectedPlane + "_acceleration", acceleration + 1);
                        LoadStats();
                    }
                    break;
                }
            case "handling":
                {
                    int handling = PlayerPrefs.GetInt("bike" + selectedPlane + "_handling", bikes[selectedPlane].baseHandling);
                    if (handling >= bikes[selectedPlane].maxHandling) return;
                    if (Buy(upgradePrices[handling]))
                    {
                        PlayerPrefs.SetInt("bike" + selectedPlane + "_handling", handling + 1);
                        LoadStats();
                    }
                    break;
                }
        }

        // Calls ShowNow at most once per 120 real seconds: with lastAds at 100, a click at 215
        // does nothing and one at 221 calls it.
        if (lastAds + 120 < Time.realtimeSinceStartup)
        {
            FindObjectOfType<GBNHZshow>().ShowNow();
            lastAds = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// Deducts and saves only when affordable; a price equal to money succeeds and leaves 0.
    /// </summary>
    public bool Buy(int price)
    {

        if (money >= price)
        {
            money -= price;
            Save();
            return true;
        }
        return false;
    }

    public void _ExitShop() {
        foreach (GameObject plane in planes) {
            plane.SetActive(false);
        }
        planes[idPlane].SetActive(true);
    }

    /// <summary>
    /// An unowned bike the player can afford is paid for, marked owned, committed and saved before
    /// ShowNow; an owned one is only committed and saved; otherwise nothing changes.
    /// </summary>
    public void _Buy() {

        if (boughtModels[selectedPlane] == false && money >= planePrice[selectedPlane]) {

            money -= planePrice[selectedPlane];
            boughtModels[selectedPlane] = true;
            idPlane = selectedPlane;
            Save();

            FindObjectOfType<GBNHZshow>().ShowNow();
        }
        else if (boughtModels[selectedPlane] == true) {
            idPlane = selectedPlane;
            Save();
        }
        LoadStats();
    }

    public void Save() {
        PlayerPrefs.SetInt("scores", money);
        PlayerPrefs.SetInt("idPlane", idPlane);

        for (int i = 0; i < boughtModels.Length; i++) {
            PlayerPrefs.SetInt("boughtModel_" + i, boughtModels[i] ? 1 : 0);
        }
    }

    /// <summary>
    /// The animator flag goes to planes[id], but emission is switched on the browsed bike's
    /// particle systems.
    /// </summary>
    public void SetSelectInAnimator(bool need, int id) {
        planes[id].GetComponent<Animator>().SetBool("select", need);
        foreach (ParticleSystem ps in planes[selectedPlane].GetComponentsInChildren<ParticleSystem>()) {
            ps.enableEmission = need;
        }
    }
}

[System.Serializable]
public struct Purchase
{
    public int price;
    public bool bought;
    public int speed;
    public int acceleration, handling;
    public int baseSpeed, baseAcceleration, baseHandling;
    public int maxSpeed, maxAcceleration, maxHandling;
}
