/*
 * Attribute that carries an optional initial value; the parameterless form leaves initialValue
 * null.
 */
using System;


namespace PrisaLin
{
    public class ResetProgressAttr : System.Attribute
    {
        public object initialValue;

        public ResetProgressAttr()
        {
        }

        public ResetProgressAttr(object o)
        {
            this.initialValue = o;
        }
    }
}
