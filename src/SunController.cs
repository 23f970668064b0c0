/*
 * Sun visual with two child transforms that OnLowFPS turns off when the frame rate is low and back
 * on otherwise; Start and the constructor have empty bodies.
 */
using UnityEngine;
using PrisaLin;

public class SunController : MonoBehaviour
{
    [SerializeField]
    private Transform o1;
    [SerializeField]
    private Transform o2;
    [SerializeField]
    private MeshRenderer sunRenderer;

    private bool isLowFPS = false;
    public SunController()
    {

    }

    void Start()
    {
       
    }

    /// <summary>
    /// Only o1 and o2 are toggled; sunRenderer is not touched.
    /// </summary>
    void OnLowFPS(bool isLow)
    {
        isLowFPS = isLow;
        o1.gameObject.SetActive(!isLowFPS);
        o2.gameObject.SetActive(!isLowFPS);
    }
    
        
}
