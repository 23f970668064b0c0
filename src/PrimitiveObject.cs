/*
 * Tells whether a value or type is compound, meaning anything other than a primitive, string, enum
 * or Color.
 */
using System;
using UnityEngine;

public class PrimitiveObject
{
    static public bool IsNotPrimitive(System.Object obj)
    {
        return !obj.GetType().IsPrimitive  && 
			 !(obj is string) && !(obj.GetType().IsEnum)&& !(obj is Color);
    }

    static public bool IsNotPrimitive(Type tp)
    {
        return !tp.IsPrimitive &&
             tp != typeof(string) && !tp.IsEnum && tp != typeof(Color);
    }
}
