/*
 * Hands out one shared instance per type, created with Activator.CreateInstance on the first
 * request and returned from the cache afterwards.
 */
using System;
using System.Collections.Generic;

namespace ArtStudio.Common
{
    public class TypesCache : Singleton<TypesCache>
    {
        public object GetTypeInstance(Type type)
        {
            object result = null;

            if (!m_Cache.TryGetValue(type, out result))
            {
                // Activator.CreateInstance needs a public parameterless constructor; if
                // construction throws, nothing is added to the cache.
                result = Activator.CreateInstance(type);

                m_Cache.Add(type, result);
            }

            return result;
        }

        Dictionary<Type, object> m_Cache = new Dictionary<Type, object>();
    }
}
