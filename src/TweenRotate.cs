using UnityEngine;

public class TweenRotate : MonoBehaviour {

    [SerializeField] private float speed = 1;
	// Use this for initialization
	void Start () 
	{
 		// Spins the object one full turn about z at speed, looping with no end.
 		var htable = iTween.Hash( "looptype", "loop","amount", new Vector3(0, 0, 1f), "speed", speed);
		iTween.RotateBy(gameObject, htable);
	}
}
