using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewarded-ad button. A click shows the loading mark and waits on a new GBNHZshowReward, which
/// calls EndLoading when it is done.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
    public GameObject loading;
    public int rewardType;

    public void OnClick()
    {
        loading.SetActive(true);
        GetComponent<Button>().interactable = false;
        GBNHZshowReward reward = new GameObject("GBNHZshowReward").AddComponent<GBNHZshowReward>();
        reward.btn = gameObject;
        reward.rewardType = rewardType;
    }

    public void EndLoading()
    {
        loading.SetActive(false);
        GetComponent<Button>().interactable = true;
    }
}
