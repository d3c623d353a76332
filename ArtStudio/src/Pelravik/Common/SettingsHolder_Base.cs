/*
 * Saves the public instance properties that carry StorePropertyAttribute to an XML file and reads
 * them back, finding them by reflection on the derived class. Load builds the file path and then
 * fills the properties, so it must run before Save, which writes only while m_bDirty is set. Each
 * property becomes a child element of a "config" root, named after the property. Scalars hold
 * their TypeConverter string as text, and arrays hold one "item" element per entry with "type" and
 * "value" attributes. Both entry points catch every exception and report it as false.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Drawing;

namespace Pelravik.Common
{
	/// <summary>
	/// This class serializes properties (StoreProperty) in an xml file. Properties can be 
	/// arrays too.
	/// Example (all properties have the StoreProperty attribute):
	/// Boolean, Rectangle, Int, Double, String, Integer[], String[]
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	public abstract class SettingsHolder_Base
    {
        private bool PropertyIsStored(PropertyInfo pi)
        { 
            return pi.GetCustomAttributes(typeof(StorePropertyAttribute), true).Length > 0; 
        }

        /// <summary>
        /// Inherited attributes count, because PropertyIsStored asks for them. Properties without
        /// the attribute, and non-public or static ones, are neither saved nor loaded.
        /// </summary>
        private List<PropertyInfo> GetStoredPropetiesList()
        {
            List<PropertyInfo> propertyInfoList = new List<PropertyInfo>();

            PropertyInfo[] pi = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo info in pi)
                if (PropertyIsStored(info))
                    propertyInfoList.Add(info);

            return propertyInfoList;
        }

        /// <summary>
        /// A property whose element is absent keeps its current value. Arrays are rebuilt with one
        /// slot per item, in document order. Strings take the element text untrimmed, and other
        /// types are converted from the trimmed text. A string the converter rejects throws and
        /// ends the whole load.
        /// </summary>
        private void ReadProperty(XmlNode root, PropertyInfo pi)
        {
            XmlNode node = root.SelectSingleNode(pi.Name);
            if (node == null)
                return;

            if (pi.PropertyType.IsArray)
            {
                XmlNodeList nodes = node.SelectNodes("item");
                int i = 0;

                Array  array = (Array)Activator.CreateInstance(pi.PropertyType, nodes.Count);
                Type t;
                String s;
                TypeConverter tc;

                foreach (XmlNode n in nodes)
                {
                    // Each item records its own type's full name, which Type.GetType resolves only
                    // for types of the core library and this assembly; others are taken as the
                    // array's element type. A missing attribute throws and aborts the whole load.
                    t = Type.GetType(n.Attributes["type"].Value) ?? pi.PropertyType.GetElementType();
                    s = n.Attributes["value"].Value;

                    tc = TypeDescriptor.GetConverter(t);

                    object val = tc.ConvertFromString(s);

                    array.SetValue(val, i++);
                }

                pi.SetValue(this, array, null);

                return;
            }

            if (pi.PropertyType == typeof(String))
            {
                pi.SetValue(this, node.InnerText, null);

                return;
            }
            
            TypeConverter converter = TypeDescriptor.GetConverter(pi.PropertyType);            
            if (converter != null)
            {
                object value = converter.ConvertFromString(node.InnerText.Trim());

                pi.SetValue(this, value, null);
            }
        }

        /// <summary>
        /// For a String[] holding "a" and "b", this writes an element with two item children, each
        /// with type System.String and value a or b. A null array throws here, so Save returns
        /// false and keeps the dirty flag.
        /// </summary>
        private void SaveProperties(XmlDocument doc, XmlElement root)
        {
            List<PropertyInfo> propertyInfoList = GetStoredPropetiesList();
            foreach (PropertyInfo info in propertyInfoList)
            {
                XmlElement node = doc.CreateElement(info.Name);

                if (info.PropertyType.IsArray)
                {
                    Array array = (Array)info.GetValue(this, null);
                    foreach (object o in array)
                    {
                        TypeConverter converter = TypeDescriptor.GetConverter(o.GetType());

                        XmlElement item = doc.CreateElement("item");
                        item.SetAttribute("type", o.GetType().FullName);
                        item.SetAttribute("value", converter.ConvertToString(o));

                        node.AppendChild(item);
                    }
                }
                else
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(info.PropertyType);
                    node.InnerText = conv.ConvertToString(info.GetValue(this, null));
                }

                root.AppendChild(node);
            }
        }

        private void LoadProperties()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources the file may reference.
            doc.XmlResolver = null;
            if (File.Exists(m_strSettingsFile))
            {                   
                doc.Load(m_strSettingsFile);
                // If the file has no "config" root, this is null and the first ReadProperty
                // throws, which Load turns into false.
                XmlNode root = doc.SelectSingleNode("config");
                List<PropertyInfo> propertyInfoList = GetStoredPropetiesList();
                foreach (PropertyInfo info in propertyInfoList)
                    ReadProperty(root, info);
            }
        }

        /// <summary>
        /// Returns true without writing when nothing is dirty. m_bDirty is cleared only after the
        /// file is written, so after a failed write the next Save tries again.
        /// </summary>
        protected virtual bool Save()
        {
            if (m_bDirty)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    XmlElement root = doc.CreateElement("config");
                    SaveProperties(doc, root);
                    doc.AppendChild(root);

                    // make sure directories exist
                    Directory.CreateDirectory(Path.GetDirectoryName(m_strSettingsFile));

                    doc.Save(m_strSettingsFile);

                    m_bDirty = false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The file path is the local application data folder, then the company folder, then the
        /// product folder, then Settings.xml. If the file is missing, nothing is loaded and the
        /// result is still true.
        /// </summary>
        protected virtual bool Load(String CompanyName, String ProductName)
        {
            try
            {
                // compose settings file path (in AppData folder)
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string company = Path.Combine(appData, CompanyName);
                string product = Path.Combine(company, ProductName);
                m_strSettingsFile = Path.Combine(product, "Settings.xml");

                LoadProperties();
            }
            catch (Exception)
            {
                return false;
            }

            return true;    
        }

        protected bool m_bDirty = false;
        protected String m_strSettingsFile = string.Empty;
    }
}
