/*
 * Unity component that holds an inspector-assigned RectTransform marker; neither its Start method
 * nor its UpRect method runs any code.
 */
namespace PrisaLin
{
    using UnityEngine;

    public class CorrectScrollAreaByMenu : MonoBehaviour
    {
        [SerializeField]
        private RectTransform marker = null;

        private void Start()
        {
        }

        private void UpRect()
        {
        }
    }
}
