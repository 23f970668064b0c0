/*
 * Exposes one shared, field-less CustomObject instance through the static Empty property.
 */
using UnityEngine;

public class CustomObject
{
	static CustomObject _empty = new CustomObject ();
	public static CustomObject Empty{get{return _empty;}}
}
