using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays the rewarded ad. Once it has finished, the level whose lock key was handed in is marked
/// to resume (3), as LockTime reads it.
/// </summary>
public class AdsManager : MonoBehaviour
{
    string LockKey;

    public void SaveLevel(string key)
    {
        LockKey = key;
    }

    public void ShowReward()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerPrefs.SetInt(LockKey, 3);
        }
    }
}
