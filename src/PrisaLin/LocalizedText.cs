/*
 * On Start, keeps the authored text as a locale key and shows Localization's string for it;
 * OnLocalize repeats that lookup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{    public class LocalizedText : UnityEngine.UI.Text
    {
        private string localeKey = string.Empty;

        protected override void Start()
        {
            localeKey = text;
            
            OnLocalize();
        }

        public void OnLocalize()
        {
            text = Localization.GetString(localeKey);
        }
    }
}
