/*
 * Supplies ready-made delegates through static properties: no-op actions, a function returning
 * CustomObject.Empty, and delegates that raise exceptions. Each getter builds a new lambda when
 * read, except ErrorActionParameterized, which yields no delegate at all.
 */
using UnityEngine;
using System;
using PrisaLin;

  public class NullActionHelper
  {
   public NullActionHelper()
   {
   }

   public static Func<CustomObject> NullFunctionGeneric
   {
    get {
     return () => CustomObject.Empty;
    }
   }

   public static Action<CustomObject> ErrorActionParameterized
   {
    get {
     // Reading this property throws UnityException at once, so no delegate is ever returned from
     // it.
     throw new UnityException("There is action error occured");
    }
   }

   public static Action ErrorAction
   {
    get {
     // Unlike the parameterized version, the exception is raised only when the returned delegate
     // is invoked.
     return () => { throw new Exception("There is action error occured"); };
    }
   }

   public static Action<CustomObject> NullActionGeneric
   {
    get {
     return ((CustomObject customObject) => { });
    }
   }

   public static Action NullAction
   {
    get {
     return (() => { });
    }
   }
}
