/*
 * Adds a string extension that pairs a key with a value, so "id".PairedWith(5) yields a
 * KeyValuePair of "id" and 5.
 */
using System.Collections.Generic;
namespace Calbevan.Tray.Defines.Classes
{
    public static class ExtendedForString
    {
        public static KeyValuePair<string, object> PairedWith( this string key, object value )
        {
            return new KeyValuePair<string, object>( key, value );
        }
    }
}
