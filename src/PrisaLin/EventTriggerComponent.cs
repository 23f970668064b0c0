/*
 * Button trigger that plays a sound effect when a pointer presses and releases it. The clip is
 * loaded from Resources using a path that FileUtils builds from the enum value's name. Each sound
 * defaults to the small press or release variant.
 */
using Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrisaLin
{
    public class EventTriggerComponent : EventTrigger
    {

        [SerializeField]
        public EButtonSound btnSoundPress = EButtonSound.PressSmall;
        [SerializeField]
        public EButtonSound btnSoundRelease = EButtonSound.ReleaseSmall;
        public override void OnPointerDown(PointerEventData eventData)
        {
            AudioManager.PlayFx((AudioClip)Resources.Load(FileUtils.GetPath(btnSoundPress.ToString())));
        }     
        public override void OnPointerUp(PointerEventData eventData)
        {
            AudioManager.PlayFx((AudioClip)Resources.Load(FileUtils.GetPath(btnSoundRelease.ToString())));
        }
    }
}
