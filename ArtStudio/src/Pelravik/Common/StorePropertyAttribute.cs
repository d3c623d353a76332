/*
 * Marks a property, at most once, as one to store; the attribute carries no data.
 */
using System;

namespace Pelravik.Common
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    [global::System.Reflection.Obfuscation(Exclude = true)]
    class StorePropertyAttribute : Attribute
    {
        public StorePropertyAttribute() : base()
        {

        }
    }
}
