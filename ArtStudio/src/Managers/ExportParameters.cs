/*
 * Holds the settings for one export as a map from parameter name to string, together with the
 * target it was created for. Values of any type are stored as text through Convert.ChangeType
 * under the current culture, and GetValue converts them back the same way. A value should
 * therefore be read under the culture it was written with.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ArtStudio.Managers
{
    [Obfuscation(Exclude = true)]
    class ExportParameters
    {
        internal ExportTarget Target
        {
            get
            {
                return m_Target;
            }
        }

        public ExportParameters(ExportTarget TargetFormat)
        {
            m_Target = TargetFormat;
        }

        public void SetParameter(string Name, object Value)
        {
            m_Params[Name] = (string)Convert.ChangeType(Value, typeof(string));
        }

        public void SetParameter(string Name, string Value)
        {
            m_Params[Name] = Value;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that was never set, so check ContainsValue first.
        /// Setting a name again replaces its value.
        /// </summary>
        public string this[string Name]
        {
            get
            {
                return (m_Params[Name]);
            }
        }

        public T GetValue<T>(string Name)
        {
            return ((T)Convert.ChangeType(this[Name], typeof(T)));
        }

        public bool ContainsValue(string Name)
        {
            return (m_Params.ContainsKey(Name));
        }

        private ExportTarget m_Target;
        private Dictionary<string, string> m_Params = new Dictionary<string,string>();
    }
}
