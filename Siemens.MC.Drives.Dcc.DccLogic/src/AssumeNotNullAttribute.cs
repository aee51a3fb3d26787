using System;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    /// <summary>
    /// Marks a parameter the method uses without a null check: the callers are trusted to pass an
    /// object. (JetBrains' NotNull says the same for the analysers; this one only documents it.)
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class AssumeNotNullAttribute : Attribute
    {
    }
}
