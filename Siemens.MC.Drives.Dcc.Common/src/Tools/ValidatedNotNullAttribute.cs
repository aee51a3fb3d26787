using System;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Marks a parameter as validated to be not null.
    /// </summary>
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
        public ValidatedNotNullAttribute()
        {
        }
    }
}
