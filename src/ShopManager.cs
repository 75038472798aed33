/*
 * Runs the vehicle garage: browsing cars, buying them in order, buying stat upgrades and saving
 * all of it to PlayerPrefs. Behaviour splits on the loaded scene index. In scene 0, Update
 * refreshes the stat bars, prices and buy or select labels for the browsed car. In scene 1,
 * LoadPlayerPrefs also applies the saved upgrades and activates the selected car through
 * GameManager. id is the browsed car and idStartCar the selected one; selectCar moves id, while
 * BuyCar and UpgradeStat change money, ownership and levels and write their changes through
 * SavePlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    GameManager gm;
    MissionManager mm;
    public int money;


    /// <summary>
    /// One garage slot. count is the purchase price and is set to 0 once the car is bought;
    /// carModel is the scene object carrying the car's carStatsBox; bought marks ownership.
    /// </summary>
    [System.Serializable]
    public class Garage
    {
        public int count;
        public GameObject carModel;
        public bool bought;
    }

    public Garage[] carBox;
    public int id;
    int boughtCars;
    public carStatsBox[] carStats;
    public GameObject shopButton;
    public Text carCost;
    public Text moneyShop;
    public GameObject LOCK;
    //shop
    [Header("shop")]
    public Image barHp, barFuel, barAccel, barMobility;

    public Text hpCount, fuelCount, accelCount, mobilityCount;
    public Transform CamShop, CarPos;
    public int idStartCar;
    public Text buttonShopText;
    public GameObject[] carImage;
    public Text moneyText;

    void Awake()
    {
        // gm is fetched only in scene 1, and the scene-1 branches of LoadPlayerPrefs and
        // SavePlayerPrefs use it.
        if (Application.loadedLevel == 1)
            gm = GetComponent<GameManager>();

        mm = GetComponent<MissionManager>();
        // Loading in Awake puts money, ownership and the selected id in place before any Update
        // draws them.
        LoadPlayerPrefs();
    }

    void Update()
    {
        if (Application.loadedLevel == 0)
        {
            // Each level fills a tenth of a bar, so the top level of 10 fills it completely.
            barHp.fillAmount = carStats[id].CarHpMaxLvl / 10.0f;
            barFuel.fillAmount = carStats[id].CarFuelMaxLvl / 10.0f;
            barAccel.fillAmount = carStats[id].CarAccelLvl / 10.0f;
            barMobility.fillAmount = carStats[id].CarMobilityLvl / 10.0f;

            // Upgrade prices scale with the car index. For id 2 the HP upgrade shows 125 × 3 =
            // 375, which matches what UpgradeStat charges.
            hpCount.text = (125 * (id + 1)).ToString();
            fuelCount.text = (175 * (id + 1)).ToString();
            accelCount.text = (100 * (id + 1)).ToString();
            mobilityCount.text = (150 * (id + 1)).ToString();


            if (!carBox[id].bought)
            {
                // Car 0 has no previous car, so while it is unowned none of these labels change
                // here.
                if (id - 1 >= 0)
                {
                    // A car is offered for sale only when the car before it is owned. Otherwise it
                    // shows as locked and the lock overlay is turned on; selectCar turns it off
                    // again when browsing.
                    if (!carBox[id].bought && carBox[id - 1].bought)
                    {
                        carCost.text = "COST : " + carBox[id].count.ToString();
                    }
                    else
                    {
                        carCost.text = "LOCKED";
                        LOCK.SetActive(true);
                    }
                }
            }
            else
                carCost.text = "BOUGHT";

            // The button reads SELECT for an owned car that is not the current one and SELECTED
            // for the current one. For an unowned car the label is left as it was.
            if (id != idStartCar && carBox[id].bought)
            {
                buttonShopText.text = "SELECT";
            }
            else if (id == idStartCar && carBox[id].bought)
            {
                buttonShopText.text = "SELECTED";
            }
        }
        moneyText.text = money.ToString();
    }

    public void UpgradeStat(string stat)
    {
        // Levels are read and raised on the car model's own component, and SavePlayerPrefs reads
        // the same components back.
        carStatsBox stats = carBox[id].carModel.GetComponent<carStatsBox>();
        if (carBox[id].bought)
        {
            if (stat == "hp")
            {
                // Each stat caps at level 10 and costs its base price times id + 1. UpdateStats
                // then recomputes the derived maxima and refills HP and fuel.
                if (stats.CarHpMaxLvl < 10 && money >= 125 * (id + 1))
                {
                    money = money - 125 * (id + 1);
                    stats.CarHpMaxLvl++;
                    stats.UpdateStats();
                }

            }
            if (stat == "fuel")
            {

                if (stats.CarFuelMaxLvl < 10 && money >= 175 * (id + 1))
                {
                    money = money - 175 * (id + 1);
                    stats.CarFuelMaxLvl++;
                    stats.UpdateStats();
                }

            }
            if (stat == "accel")
            {

                if (stats.CarAccelLvl < 10 && money >= 100 * (id + 1))
                {
                    money = money - 100 * (id + 1);
                    stats.CarAccelLvl++;
                    stats.UpdateStats();
                }

            }
            if (stat == "mobility")
            {

                if (stats.CarMobilityLvl < 10 && money >= 150 * (id + 1))
                {
                    money = money - 150 * (id + 1);
                    stats.CarMobilityLvl++;
                    stats.UpdateStats();
                }
            }

            // Once the car is owned, this saves for any stat name, even if no level changed.
            SavePlayerPrefs();
        }
    }
    public void shopExit()
    {
        // Leaving the shop sets the browsed id back to the selected car, so the saved selection is
        // that car and not the last one looked at.
        id = idStartCar;
        SavePlayerPrefs();
    }
    public void BuyCar()
    {
        // Pressing the button on an owned car makes it the selected car first, before the price
        // check.
        if (carBox[id].bought)
        {
            idStartCar = id;
        }

        if (money >= carBox[id].count)
        {
            if (id - 1 >= 0)
            {
                // The purchase deducts the price, zeroes count so later money checks on this car
                // always pass, and marks the car owned.
                if (!carBox[id].bought && carBox[id - 1].bought)
                {
                    money = money - carBox[id].count;
                    carBox[id].count = 0;
                    carBox[id].bought = true;
                }
                // A locked car stays unowned and unselected.
                if (!carBox[id].bought) return;
                carCost.text = "BOUGHT";
                buttonShopText.text = "SELECTED";
                carBox[id].bought = true;
                idStartCar = id;
                SavePlayerPrefs();
            }
            else
            {
                // Car 0 has no previous car to check, so here it is marked owned and selected
                // without any money being deducted.
                carCost.text = "BOUGHT";
                buttonShopText.text = "SELECTED";
                carBox[id].bought = true;
                idStartCar = id;
                SavePlayerPrefs();
            }
        }
    }

    /// <summary>
    /// Stops the car's controller and motion and places the car on CarPos. It then moves the camera
    /// to CamShop with its driving-camera script off. The camera's final yaw is the car's heading
    /// plus 180, so it looks the opposite way to the car.
    /// </summary>
    public void Cam()
    {
        gm.CamReset();
        carBox[id].carModel.GetComponent<RCCCarControllerV2>().enabled = false;
        carBox[id].carModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
        carBox[id].carModel.transform.position = CarPos.position;
        carBox[id].carModel.transform.rotation = CarPos.rotation;

        Camera.main.GetComponent<RCCCarCamera>().enabled = false;
        Camera.main.transform.position = CamShop.position;
        Camera.main.transform.rotation = CamShop.rotation;
        Camera.main.transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x, carBox[id].carModel.transform.eulerAngles.y + 180.0f, Camera.main.transform.eulerAngles.z);
    }

    public void selectCar(int side)
    {
        // side is added to id and the result wraps at both ends. Stepping forward past the last
        // car returns to 0, and stepping back from 0 goes to the last car.
        id = id + side;
        LOCK.SetActive(false);
        if (id > carBox.Length - 1)
        {
            id = 0;
        }
        
        if (id < 0)
        {
            id = carBox.Length - 1;
        }

        // All car models and preview images are hidden before the browsed one is shown, so only
        // one of each stays active.
        foreach (Garage garage in carBox)
        {
            carBox[id].carModel.GetComponent<RMCRealisticMotorcycleController>().enabled = false;
            garage.carModel.SetActive(false);
        }

        foreach (GameObject image in carImage)
        {
            image.SetActive(false);
        }
        carImage[id].SetActive(true);
        carBox[id].carModel.SetActive(true);
        // Zeroing velocity stops a newly shown model from carrying any motion it had when it was
        // hidden.
        carBox[id].carModel.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }


    public void LoadPlayerPrefs()
    {
        // Saved levels use fixed per-car keys for slots 0 to 3; a missing key reads as level 0.
        carStats[0].CarHpMaxLvl = PlayerPrefs.GetInt("ZIL_HP");
        carStats[0].CarFuelMaxLvl = PlayerPrefs.GetInt("ZIL_FUEL");
        carStats[0].CarAccelLvl = PlayerPrefs.GetInt("ZIL_ACCEL");
        carStats[0].CarMobilityLvl = PlayerPrefs.GetInt("ZIL_MOBILITY");

        carStats[1].CarHpMaxLvl = PlayerPrefs.GetInt("KRAZ_HP");
        carStats[1].CarFuelMaxLvl = PlayerPrefs.GetInt("KRAZ_FUEL");
        carStats[1].CarAccelLvl = PlayerPrefs.GetInt("KRAZ_ACCEL");
        carStats[1].CarMobilityLvl = PlayerPrefs.GetInt("KRAZ_MOBILITY");

        carStats[2].CarHpMaxLvl = PlayerPrefs.GetInt("URAL_HP");
        carStats[2].CarFuelMaxLvl = PlayerPrefs.GetInt("URAL_FUEL");
        carStats[2].CarAccelLvl = PlayerPrefs.GetInt("URAL_ACCEL");
        carStats[2].CarMobilityLvl = PlayerPrefs.GetInt("URAL_MOBILITY");

        carStats[3].CarHpMaxLvl = PlayerPrefs.GetInt("KAMAZ_HP");
        carStats[3].CarFuelMaxLvl = PlayerPrefs.GetInt("KAMAZ_FUEL");
        carStats[3].CarAccelLvl = PlayerPrefs.GetInt("KAMAZ_ACCEL");
        carStats[3].CarMobilityLvl = PlayerPrefs.GetInt("KAMAZ_MOBILITY");

        // Ownership is saved only as a count N, so cars 0 to N-1 are marked owned. The
        // previous-car rule in BuyCar keeps the owned cars in such a leading run.
        for (int i = 0; i < PlayerPrefs.GetInt("BOUGHT_CARS"); i++)
        {
            carBox[i].bought = true;
        }

        // With no saved value, the player starts with 1000 money.
        money = PlayerPrefs.GetInt("MONEY", 1000);
        idStartCar = PlayerPrefs.GetInt("idSelected");

        // In scene 1 the saved upgrades are applied to all four cars and every car object is
        // hidden. Only the selected car is then activated, with the camera reset, the mission set
        // to 0 and its opening message shown.
        if (Application.loadedLevel == 1)
        {

            carStats[0].AssignVariables();
            carStats[1].AssignVariables();
            carStats[2].AssignVariables();
            carStats[3].AssignVariables();

            foreach (GameObject car in gm.car)
            {
                car.SetActive(false);
            }
            id = idStartCar;
            gm.idCar = id;
            gm.car[id].SetActive(true);
            gm.CamReset();
            gm.missionNumber = 0;
            carBox[id].carModel.GetComponent<carStatsBox>().SetMiss();
        }
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("ZIL_HP", carBox[0].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("ZIL_FUEL", carBox[0].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("ZIL_ACCEL", carBox[0].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("ZIL_MOBILITY", carBox[0].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        PlayerPrefs.SetInt("KRAZ_HP", carBox[1].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("KRAZ_FUEL", carBox[1].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("KRAZ_ACCEL", carBox[1].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("KRAZ_MOBILITY", carBox[1].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        PlayerPrefs.SetInt("URAL_HP", carBox[2].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("URAL_FUEL", carBox[2].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("URAL_ACCEL", carBox[2].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("URAL_MOBILITY", carBox[2].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        PlayerPrefs.SetInt("KAMAZ_HP", carBox[3].carModel.GetComponent<carStatsBox>().CarHpMaxLvl);
        PlayerPrefs.SetInt("KAMAZ_FUEL", carBox[3].carModel.GetComponent<carStatsBox>().CarFuelMaxLvl);
        PlayerPrefs.SetInt("KAMAZ_ACCEL", carBox[3].carModel.GetComponent<carStatsBox>().CarAccelLvl);
        PlayerPrefs.SetInt("KAMAZ_MOBILITY", carBox[3].carModel.GetComponent<carStatsBox>().CarMobilityLvl);

        // boughtCars is a field, so it is counted up here and reset to 0 after it is written.
        // Without the reset, each save would add onto the previous count.
        for (int i = 0; i < carBox.Length; i++)
        {
            if (carBox[i].bought)
            {
                boughtCars++;
            }
        }
        // In scene 1 the car in use comes from GameManager and replaces the browsed id before it
        // is saved as the selection.
        if (Application.loadedLevel == 1)
        {
            PlayerPrefs.SetInt("MISSION_VALUE", gm.missionNumber);
            id = gm.idCar;
        }
        PlayerPrefs.SetInt("idSelected", id);
        PlayerPrefs.SetInt("BOUGHT_CARS", boughtCars);
        boughtCars = 0;
        PlayerPrefs.SetInt("MONEY", money);
        // Save writes everything set above to disk in one step.
        PlayerPrefs.Save();

    }
}
