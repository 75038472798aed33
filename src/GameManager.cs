using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject[] car;
    public int idCar;
    public int missionNumber;
    public GameObject MissText;
    /// <summary>
    /// Bonus seconds of each mission.
    /// </summary>
    public int[] times;
    public string missionInfo;

    private static GameManager _instance = null;
    /// <summary>
    /// Found lazily on first access, then cached.
    /// </summary>
    public static GameManager Instance { get { if (_instance == null) { _instance = FindObjectOfType<GameManager>(); } return _instance; } }

    /// <summary>
    /// Points the main camera's follow camera at the car in play and turns it on.
    /// </summary>
    public void CamReset()
    {
        RCCCarCamera cam = Camera.main.GetComponent<RCCCarCamera>();
        cam.playerCar = car[idCar].transform;
        cam.enabled = true;
    }

    /// <summary>
    /// Ends the round lost.
    /// </summary>
    public void Death()
    {
        GameController.Instance.GameCanvas.Lose();
    }
}
