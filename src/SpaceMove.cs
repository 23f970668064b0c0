/*
 * Base class with empty virtual hooks; SpaceTranslate11 overrides UpdateProgress.
 */
using UnityEngine;

public class SpaceMove : MonoBehaviour 
{
 	public virtual void UpdateProgress (float t) 
 	{
 	}

 	public virtual void Load () 
 	{
 	}
}
