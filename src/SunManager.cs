/*
 * Keeps two sun transforms drifting forever inside sunArea. Each Move method starts an iTween to a
 * random point of the area (z 0) lasting 5 to 10 seconds, and oncomplete calls the same method by
 * name on this object. The two loops therefore run independently and never stop while the object
 * lives.
 */
using UnityEngine;

public class SunManager : MonoBehaviour {
    [SerializeField] Transform yellow;
    [SerializeField] Transform orange;
    [SerializeField] Rect sunArea = new Rect();
    
    // Use this for initialization
    void Start () {
        MoveOrange();
        MoveYellow();
    }

    private void MoveOrange()
    {
        var pos = Vector3.zero;
        pos.x = Random.Range(sunArea.x, sunArea.xMax);
        pos.y = Random.Range(sunArea.y, sunArea.yMax);
       
        // oncomplete names the method by string, so renaming MoveOrange or MoveYellow breaks the
        // loop without any compile error.
        var htable = iTween.Hash("position", pos, "time", Random.Range(5.0f, 10.0f),
                                                            "oncomplete", "MoveOrange",
                                                            "oncompletetarget", gameObject);
        iTween.MoveTo(orange.gameObject, htable);
    }

    private void MoveYellow()
    {
        var pos = Vector3.zero;
        pos.x = Random.Range(sunArea.x, sunArea.xMax);
        pos.y = Random.Range(sunArea.y, sunArea.yMax);
       
        var htable = iTween.Hash("position", pos, "time", Random.Range(5.0f, 10.0f),
                                                            "oncomplete", "MoveYellow",
                                                            "oncompletetarget", gameObject);
        iTween.MoveTo(yellow.gameObject, htable);
    }
}
