// Stand-in for NVelocity's Commons.Collections.ExtendedProperties: the engine's settings by name.
using System;
using System.Collections;

namespace Commons.Collections
{
    public class ExtendedProperties : Hashtable
    {
        public void AddProperty(string key, object value)
        {
            // This stub overwrites a repeated key; the library instead adds the new value to a
            // list.
            this[key] = value;
        }

        public string GetString(string key, string defaultValue)
        {
            object value = this[key];
            return value == null ? defaultValue : Convert.ToString(value);
        }
    }
}
