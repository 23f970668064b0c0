/*
 * Inspector field that tags a GameObject with a MenuButtons value, defaulting to Count.
 */
namespace PrisaLin
{
	using UnityEngine;

    public class MenuButtonParametr : MonoBehaviour
    {
        [SerializeField]
        public MenuButtons element = MenuButtons.Count;
    } 
}
