/*
 * Keeps name-to-value settings in a static dictionary shared by every Settings object. The
 * dictionary is loaded once from DiffViewSettings.xml under the user's APPDATA folder, or filled
 * with two color defaults if that file is absent. GetValue and SetValue work only on the in-memory
 * dictionary, and nothing reaches disk until Save writes every supported entry back. Values are
 * typed by a DataType attribute, so Save and LoadDocument must agree on the type names Bool, Int,
 * Long, Double, String and Color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.AutomationInterface.UI.Private
{
    #region Class Peripherals

    internal class Settings
    {
        #region Class Members

        /// <summary>
        /// Set only after loading completes, so if loading throws, the next constructor tries again
        /// with a fresh dictionary.
        /// </summary>
        private static bool s_Loaded;

        private static String s_SettingsFile;
        private static Dictionary<String, Object> s_Settings;

        #endregion

        #region Constructor

        public Settings()
        {
            if (!s_Loaded)
            {
                LoadSettings();
            }
        }

        #endregion

        #region Construction Helpers

        private void LoadSettings()
        {
            // Determine settings settings file name
            IDictionary environmentVariables = Environment.GetEnvironmentVariables();
            s_Settings = new Dictionary<String, Object>();
            // If APPDATA is missing, s_SettingsFile stays null; File.Exists then returns false and
            // the defaults are used.
            Object dir = environmentVariables["APPDATA"];
            if (dir is String)
            {
                s_SettingsFile = ((String)dir) + "\\Siemens\\AutomationInterface";
                CheckCreateDir(s_SettingsFile);
                s_SettingsFile += "\\DiffViewSettings.xml";
            }

            // Try to read settings file
            if (File.Exists(s_SettingsFile))
            {
                LoadDocument();
            }
            else
            {
                SetDefaultValues();
            }

            // Finish loading
            s_Loaded = true;
        }

        /// <summary>
        /// Creates missing parent folders first by recursing on the parent path; e.g. for A\B\C
        /// with only A present, it creates B, then C.
        /// </summary>
        public static void CheckCreateDir(string dir)
        {
            if (!Directory.Exists(dir))
            {
                CheckCreateDir(Path.GetDirectoryName(dir));
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Used only when no file exists. When a file is loaded these keys are absent unless it
        /// lists them, and GetValue then returns the caller's default.
        /// </summary>
        private void SetDefaultValues()
        {
            s_Settings.Add("ColorA", Color.Green);
            s_Settings.Add("ColorB", Color.Blue);
        }

        private void LoadDocument()
        {
            // Load data
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(s_SettingsFile);

            // Parse data
            object obj;
            XmlNode attName, attType;
            // Each child of the root needs Name and DataType attributes or it is skipped. The
            // value is the first child's text, except for String, which takes InnerText. An
            // unknown DataType is dropped, and a repeated Name makes Add throw.
            foreach (XmlNode node in doc.DocumentElement)
            {
                attName = node.Attributes.GetNamedItem("Name");
                attType = node.Attributes.GetNamedItem("DataType");
                if ((attName != null) && (attType != null))
                {
                    switch (attType.Value)
                    {
                        case "Bool":
                            obj = Convert.ToBoolean(node.FirstChild.Value);
                            break;
                        case "Int":
                            obj = Convert.ToInt32(node.FirstChild.Value);
                            break;
                        case "Long":
                            obj = Convert.ToInt64(node.FirstChild.Value);
                            break;
                        case "Double":
                            // Convert here and ToString in Save both use the current culture, so
                            // Double text round-trips only while that culture stays the same.
                            obj = Convert.ToDouble(node.FirstChild.Value);
                            break;
                        case "String":
                            obj = node.InnerText;
                            break;
                        case "Color":
                            // Colors are stored as the signed 32-bit ARGB value that Save writes
                            // with ToArgb, and FromArgb rebuilds the same color from it.
                            obj = Color.FromArgb(Convert.ToInt32(node.FirstChild.Value));
                            break;
                        default:
                            obj = null;
                            break;
                    }
                    if (obj != null)
                    {
                        s_Settings.Add(attName.Value, obj);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole file from the dictionary, replacing its previous contents.
        /// </summary>
        public void Save()
        {
            // Prepare document
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.AppendChild(doc.CreateElement("Settings"));

            // Iterate all settings
            XmlElement elem;
            XmlAttribute att;
            object value;
            // Types are matched exactly with GetType, so a value of any other type, e.g. float, is
            // left out of the file and lost on the next load.
            foreach (String key in s_Settings.Keys)
            {
                // Create element
                elem = doc.CreateElement("Setting");

                // Create element attributes
                att = doc.CreateAttribute("Name");
                att.Value = key;
                elem.Attributes.Append(att);
                att = doc.CreateAttribute("DataType");
                value = s_Settings[key];
                if (value.GetType() == typeof(Boolean))
                {
                    att.Value = "Bool";
                }
                else if (value.GetType() == typeof(Int32))
                {
                    att.Value = "Int";
                }
                else if (value.GetType() == typeof(Int64))
                {
                    att.Value = "Long";
                }
                else if (value.GetType() == typeof(Double))
                {
                    att.Value = "Double";
                }
                else if (value.GetType() == typeof(String))
                {
                    att.Value = "String";
                }
                else if (value.GetType() == typeof(Color))
                {
                    att.Value = "Color";
                    value = ((Color)value).ToArgb();
                }
                else
                {
                    continue;
                }
                elem.Attributes.Append(att);

                // Create element content
                elem.AppendChild(doc.CreateTextNode(value.ToString()));
                doc.DocumentElement.AppendChild(elem);
            }

            // Save document
            doc.Save(s_SettingsFile);
        }

        #endregion

        #region Access Methods

        /// <summary>
        /// Returns the stored object as is; the caller must cast it to the type it was loaded or
        /// set with.
        /// </summary>
        public Object GetValue(String key, Object defValue)
        {
            if (s_Settings.ContainsKey(key))
            {
                return s_Settings[key];
            }
            else
            {
                return defValue;
            }
        }

        /// <summary>
        /// Adds or overwrites in memory only; Save must be called to persist the change.
        /// </summary>
        public void SetValue(String key, Object obj)
        {
            if (s_Settings.ContainsKey(key))
            {
                s_Settings[key] = obj;
            }
            else
            {
                s_Settings.Add(key, obj);
            }
        }

        #endregion
    }

    #endregion
}
