// Stand-in for the setup engine's properties (Sia.Engine.Prop): named values of the bundle, the products and the machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Siemens.Automation.Setup.Sia.Engine.Prop
{
    public class Property
    {
        public Property(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; set; }
    }

    /// <summary>Properties by name (case-insensitive), in the order they were set.</summary>
    public class PropertyList : IEnumerable<Property>
    {
        private readonly List<Property> m_Properties = new List<Property>();

        public Property this[string name]
        {
            get
            {
                Property p = Find(name);
                if (p == null) throw new KeyNotFoundException("Property " + name);
                return p;
            }
        }

        public int Count { get { return m_Properties.Count; } }

        private Property Find(string name)
        {
            return m_Properties.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public string GetPropertyValue(string name)
        {
            Property p = Find(name);
            return p == null ? null : p.Value;
        }

        public void SetPropertyValue(string name, string value)
        {
            Property p = Find(name);
            if (p == null) m_Properties.Add(new Property(name, value));
            else p.Value = value;
        }

        public void Add(string name, string value)
        {
            SetPropertyValue(name, value);
        }

        public void Clear()
        {
            m_Properties.Clear();
        }

        /// <summary>Replaces each [NAME] whose property is set by its value; unknown placeholders stay.</summary>
        public string ResolvePlaceholders(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return Regex.Replace(text, @"\[([^\[\]]+)\]", m =>
            {
                string value = GetPropertyValue(m.Groups[1].Value);
                return value ?? m.Value;
            });
        }

        public IEnumerator<Property> GetEnumerator()
        {
            return m_Properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Properties of the machine and the setup run.</summary>
    public class WellKnownProperty
    {
        public static readonly WellKnownProperty Onerror = new WellKnownProperty("ONERROR");
        public static readonly WellKnownProperty OsLanguageUi = new WellKnownProperty("OSLANGUAGEUI");
        public static readonly WellKnownProperty WindowsFolder = new WellKnownProperty("WindowsFolder");
        public static readonly WellKnownProperty PersonalFolder = new WellKnownProperty("PersonalFolder");

        protected WellKnownProperty(string friendlyName)
        {
            FriendlyName = friendlyName;
        }

        public string FriendlyName { get; private set; }
    }

    /// <summary>Properties passed to the product packages.</summary>
    public class WellKnownProductProperty : WellKnownProperty
    {
        public static readonly WellKnownProductProperty Reinstall = new WellKnownProductProperty("REINSTALL");
        public static readonly WellKnownProductProperty Remove = new WellKnownProductProperty("REMOVE");

        private WellKnownProductProperty(string friendlyName) : base(friendlyName) { }
    }

    /// <summary>Properties of the bundle.</summary>
    public class WellKnownBundleProperty : WellKnownProperty
    {
        public static readonly WellKnownBundleProperty CreateDesktopIcon = new WellKnownBundleProperty("CREATEDESKTOPICON");

        private WellKnownBundleProperty(string friendlyName) : base(friendlyName) { }
    }
}
