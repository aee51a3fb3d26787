/*
 * Marker attributes for nullness, for naming a method's format-string parameter, for parameters
 * that take a caller's member name, and for methods that raise property-change notifications. They
 * hold no logic beyond keeping the names passed to their constructors.
 */
using System;

namespace PlcSim.Compact.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Only the constructor assigns FormatParameterName, so the name stays as given for the
        /// attribute's lifetime.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName) { FormatParameterName = formatParameterName; }

        public string FormatParameterName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute() { }
        /// <summary>
        /// The parameterless constructor leaves ParameterName null, so readers must allow for a
        /// missing name.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute(string parameterName) { ParameterName = parameterName; }

        public string ParameterName { get; private set; }
    }
}
