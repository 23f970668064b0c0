/*
 * Empty MonoBehaviour; its only role is to mark a GameObject with this component type.
 */
using UnityEngine;

namespace PrisaLin
{
    public class AdBannerMenuComponent : MonoBehaviour
    {
    }
}
