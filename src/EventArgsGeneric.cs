/*
 * Event argument classes carrying one, two or three typed values, set once in the constructor and
 * read-only afterwards through private setters.
 */
using System;

public class EventArgsGeneric<T, U> : EventArgs
{
	public EventArgsGeneric(T someFirstObject, U someSecondObject)
	{
		SomeFirstObject = someFirstObject;
		SomeSecondObject = someSecondObject;
	}

	public T SomeFirstObject { get; private set; }

	public U SomeSecondObject { get; private set; }
}

public class EventArgsGeneric<T> : EventArgs
{
	public EventArgsGeneric(T _SomeObject)
	{
		SomeObject = _SomeObject;
	}

	public T SomeObject { get; private set; }
}

/// <summary>
/// The three-value variant names its properties Object1 to Object3 rather than following the other
/// two classes' naming.
/// </summary>
public class EventArgsGeneric<T1, T2, T3> : EventArgs
{
    public EventArgsGeneric(T1 object1, T2 object2, T3 object3)
    {
        Object1 = object1;
        Object2 = object2;
        Object3 = object3;
    }

    public T1 Object1 { get; private set; }

    public T2 Object2 { get; private set; }

    public T3 Object3 { get; private set; }
}
