/*
 * Friend row with avatar and name fields; Init only writes a random coin count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class FriendTemplate : MonoBehaviour
    {
        [SerializeField]
        public RawImage fbAva;
        [SerializeField]
        public Text fbName;
        [SerializeField]
        public Text countCoins;

        public void Init()
        {
            // Range(100, 1000000) excludes its upper bound, so the value is from 1,000,000 to
            // 9,999,990,000 before formatting.
            countCoins.text = UnityUtils.GetText(Random.Range(100,1000000)*10000.0);
        }
    }
}
