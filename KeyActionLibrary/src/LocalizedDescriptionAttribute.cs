using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace KeyActionLibrary
{
    /// <summary>
    /// Description of an enum entry, looked up under the key in the given Strings resource class,
    /// so it follows the UI culture.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly ResourceManager _resourceManager;
        private readonly string _resourceKey;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            _resourceManager = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public override string Description
        {
            get { return _resourceManager.GetString(_resourceKey); }
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The entry's (localized) description, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
