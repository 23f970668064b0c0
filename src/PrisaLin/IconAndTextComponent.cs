using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class IconAndTextComponent : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text text;

        /// <summary>
        /// A name that isn't found gives a null sprite.
        /// </summary>
        public void Init(string txt, string iconName)
        {
            text.text = txt;
            icon.sprite = SpritesCache.Find(iconName);
        }

        public void Init(string txt)
        {
            text.text = txt;
        }

        public void Init(string txt, Sprite sprite)
        {            
            icon.sprite = sprite;
            text.text = txt;
        }

    }
}
