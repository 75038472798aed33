using UnityEngine;

/// <summary>
/// The mission text hides itself once time has counted down to 0.
/// </summary>
public class missTextInv : MonoBehaviour
{
    public float time;

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
