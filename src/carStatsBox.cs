/*
 * Holds a vehicle's upgrade levels and derived stats and applies them to its motorcycle controller
 * and rigidbody. ShopManager sets the levels. AssignVariables at level load, or UpdateStats after
 * an upgrade, turns them into maximum HP, maximum fuel and engine torque. Update burns fuel in
 * proportion to speed and calls GameManager's Death once the fuel runs out, while trigger
 * callbacks react to shop, fuel and water zones.
 */
using UnityEngine;
using UnityEngine.UI;

public class carStatsBox : MonoBehaviour
{
    [Header("Mutable variables")]
    public float HpCurrent;
    public float FuelCurrent;

    [Header("Upgrades")]
    public int CarAccelLvl;
    public int CarMobilityLvl;
    public int CarHpMaxLvl;
    public int CarFuelMaxLvl;

    [Header("Constant variables")]
    public int MaxSpeedCar;
    public int MassCar;
    public int HpStart;
    public int FuelStart;
    public int AccelStart;
    public int MobilityStart;
    public int HpMax;
    public int FuelMax;
    public MudChecker[] WheelBox;
    public int whiilInMud;
    public int maxSpeed;
    RMCRealisticMotorcycleController car;
    GameManager gm;
    ShopManager shm;
    public Transform iLookAtTarget;
    //for_interface
    [Header("Interface")]
    public Transform arrow, arrowLook;
    public float timer, timerMission;
    public Transform[] CamPos;
    public GameObject btnFuel;

    int first;

    void Start()
    {
        first = 1;
        timer = 20.0f;
        shm = FindObjectOfType<ShopManager>();
        car = GetComponent<RMCRealisticMotorcycleController>();
    }

    void Update()
    {
        // gm is assigned in SetMiss, so Update relies on SetMiss having run first.
        if (FuelCurrent <= 0)
            gm.Death();
        // For 20 seconds after Start, a forward force of 350 is added every frame.
        if (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 350);
        }
        // Fuel falls by speed / 120 per second. At a speed of 60, a full tank of 30 lasts 60
        // seconds.
        FuelCurrent -= Time.deltaTime * car.Speed / 120.0f;
        timerMission -= Time.deltaTime;
    }
    public void UpdateStats()
    {
        car = GetComponent<RMCRealisticMotorcycleController>();
        // Each upgrade level adds 3 to maximum HP or fuel and 25 to engine torque; for example,
        // HpStart 10 at level 4 gives an HpMax of 22. Both HP and fuel are then refilled to the
        // new maxima.
        HpMax = HpStart + 3 * CarHpMaxLvl;
        FuelMax = FuelStart + 3 * CarFuelMaxLvl;
        car.EngineTorque = AccelStart + 25 * CarAccelLvl;
        HpCurrent = HpMax;
        FuelCurrent = FuelMax;
    }
    public void AssignVariables()
    {
        car = GetComponent<RMCRealisticMotorcycleController>();
        HpMax = HpStart + 3 * CarHpMaxLvl;
        FuelMax = FuelStart + 3 * CarFuelMaxLvl;
        HpCurrent = HpMax;
        FuelCurrent = FuelMax;
        // Unlike UpdateStats, this also sets the rigidbody mass and the speed cap from the fixed
        // per-car values.
        GetComponent<Rigidbody>().mass = MassCar;
        maxSpeed = MaxSpeedCar;
        car.EngineTorque = AccelStart + 25 * CarAccelLvl;
        car.maxSpeed = MaxSpeedCar;
    }
    public void CheckWheel()
    {
        // Counts how many WheelBox entries report InMud, starting again from 0 on each call.
        whiilInMud = 0;
        foreach (MudChecker wheel in WheelBox)
        {
            if (wheel.InMud)
                whiilInMud++;
        }
    }
    public void SetMiss()
    {
        // first stays 0 until Start sets it to 1. A call made before Start therefore shows the
        // checkpoint hint, and later calls show the time bonus for the current mission.
        if (first == 0)
        {
            first = 1;
            gm = FindObjectOfType<GameManager>();
            gm.MissText.SetActive(true);
            gm.MissText.GetComponent<missTextInv>().time = 4.0f;
            gm.MissText.GetComponentInChildren<Text>().text = "Reach Chekpoints to get money and additional time";
        }
        else
        {
            gm = FindObjectOfType<GameManager>();
            gm.MissText.SetActive(true);
            gm.MissText.GetComponent<missTextInv>().time = 4.0f;
            // The bonus is looked up in GameManager.Instance.times by gm.missionNumber, so that
            // index must lie within the times array.
            gm.MissText.GetComponentInChildren<Text>().text = "+" + GameManager.Instance.times[gm.missionNumber].ToString() + " sec " + gm.missionInfo.ToString();
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("shop"))
        {
            shm.shopButton.SetActive(false);
            // Leaving the shop trigger hides the shop button and makes the trigger's mesh visible
            // again.
            coll.GetComponent<MeshRenderer>().enabled = true;
        }

        // On leaving a fuel zone, the fuel button is hidden only while the tank is below its
        // maximum.
        if (coll.CompareTag("fuel") && FuelCurrent < FuelMax)
        {
            btnFuel.SetActive(false);
        }
    }

    void OnTriggerStay(Collider coll)
    {
        // Water sets HP to zero on entry and again on each physics step spent inside, so HP cannot
        // be restored while the vehicle stays in water.
        if (coll.CompareTag("Water"))
            HpCurrent = 0;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Water"))
            HpCurrent = 0;
    }
}
