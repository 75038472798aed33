using UnityEngine;
using UnityEngine.UI;

public class tgLevelBtn : MonoBehaviour
{
    public GameObject lockImage;
    public GameObject[] stars;

    /// <summary>
    /// A negative count is a locked level: the lock shows and the button cannot be clicked. Else the
    /// first n stars are lit.
    /// </summary>
    public void SetStars(int n)
    {
        lockImage.SetActive(n < 0);
        GetComponent<Button>().interactable = n >= 0;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < n);
        }
    }
}
