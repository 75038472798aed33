/*
 * Publishes itself through the static instance in Awake and builds the owned-bike flags from saved
 * preferences, with one key per bike index.
 */
using UnityEngine;

public class ShopController : MonoBehaviour {

    public static ShopController instance;

    public GameObject[] bikes;
    public int[] bikesPrices;

    bool[] boughtBikes;

    void Awake()
    {
        instance = this;
        LoadPlayerPrefs();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LoadPlayerPrefs()
    {
        boughtBikes = new bool[bikes.Length];

        // Bike 0 counts as owned without any saved key; bikes must hold at least one entry for
        // this index to exist.
        boughtBikes[0] = true;

        for (int i = 1; i < bikes.Length; i++)
        {
            // A missing key reads as 0, so a bike that was never saved stays unowned.
            if (PlayerPrefs.GetInt("boughtBikes_" + i, 0) == 1)
                boughtBikes[i] = true;
            else boughtBikes[i] = false;
        }
    }
}
