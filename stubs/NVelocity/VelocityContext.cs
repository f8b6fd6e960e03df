// Stand-in for NVelocity's NVelocity.VelocityContext: a dictionary of the values put for a template.
using System.Collections.Generic;
using NVelocity.Context;

namespace NVelocity
{
    public class VelocityContext : IContext
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object Put(string key, object value)
        {
            object old = Get(key);
            // A null key throws here, whereas NVelocity's Put returns null and stores nothing.
            values[key] = value;
            return old;
        }

        public object Get(string key)
        {
            object value;
            return key != null && values.TryGetValue(key, out value) ? value : null;
        }

        public object Remove(object key)
        {
            object old = Get(key as string);
            if (key is string) values.Remove((string)key);
            return old;
        }
    }
}
