/*
 * Configures one star entry on the map from a StarVisData. Reached stars get a colour sprite and a
 * square size, and the boss marker and ship are only switched on. The name is localized, and the
 * star's offset and the ship's offset and rotation are applied in every case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class StarComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _star;
        [SerializeField]
        private Text _starName;
        [SerializeField]
        private RotateComponent _boss;
        [SerializeField]
        private List<Sprite> _reachedStarSprites;
        [SerializeField]
        private MapShipComponent _mapShipComponent;

        internal void Initialize(StarVisData data)
        {
            if (data.IsReached)
            {
                // IndexColor must be a valid index into _reachedStarSprites; SizeDelta becomes
                // both width and height.
                _star.sprite = _reachedStarSprites[data.IndexColor];
                _star.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(data.SizeDelta, data.SizeDelta);
            }
            // These lines only activate, so the template must start with boss and ship inactive.
            if (data.IsShowBoss)
                _boss.gameObject.SetActive(true);
            if (data.IsCurrent)
                _mapShipComponent.gameObject.SetActive(true);

            _starName.text = Localization.GetString(data.Name);
            transform.localPosition = data.StarOffset;
            // Offset and rotation are set even when the ship stays hidden; Rotate is degrees about
            // z.
            _mapShipComponent.transform.GetComponent<RectTransform>().anchoredPosition = data.ShipOffset;
            _mapShipComponent.transform.localRotation = Quaternion.Euler(0, 0, data.Rotate);
        }
    }
}
