using UnityEngine;

public class GameController : MonoBehaviour
{
    public tgGame GameCanvas;

    private static GameController _instance = null;
    /// <summary>
    /// Found lazily on first access, then cached.
    /// </summary>
    public static GameController Instance { get { if (_instance == null) { _instance = FindObjectOfType<GameController>(); } return _instance; } }

    public GameObject GetPlayer()
    {
        return GameObject.FindWithTag("Player");
    }

    /// <summary>
    /// Sets the player upright where it lies, keeping its heading, a little higher and at rest.
    /// </summary>
    public void ResqueBike()
    {
        Transform player = GetPlayer().transform;
        player.position += Vector3.up;
        player.eulerAngles = new Vector3(0, player.eulerAngles.y, 0);
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
