/*
 * Shows a debug message in a UI Text, then clears it through UtilsMono.Wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class DbgScript : MonoBehaviour {

  [SerializeField]
  Text dbgText;

  void Start () {

  }

  public void DbgTime(string msg){
    dbgText.text = msg;
    UtilsMono.Wait (10,(int p)=>
    {
      dbgText.text = string.Empty;
    },0);
  }

}
