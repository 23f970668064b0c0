/*
 * Fills a fixed set of reward icon Images in order, one per SetReward call. Clear hides them all
 * and restarts at the first Image.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
public class RewardPanelHandler : MonoBehaviour
{
    [SerializeField]
    private Image[] rewards;

    private int index = 0;

    public void Clear()
    {
        foreach (Image image in rewards)
        {
            image.gameObject.SetActive(false);
        }
        index = 0;
    }

    public void SetReward(string key)
    {
        // Calls beyond the number of Images are ignored.
        if (index < rewards.Length)
        {
            rewards[index].sprite = SpritesCache.Find(key);
            rewards[index].gameObject.SetActive(true);
            ++index;
        }
    }
}
}
