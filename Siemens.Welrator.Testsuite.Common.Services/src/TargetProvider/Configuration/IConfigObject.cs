using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration
{
    /// <summary>
    /// Represents an configuration object
    /// </summary>
    public interface IConfigObject
    {
        /// <summary>
        /// Gets the configuration type of configuration object
        /// </summary>
        Type ResourceType { get; }

        /// <summary>
        /// Gets the configuration values of configuration object
        /// </summary>
        List<string> ConfigItems { get; }

        /// <summary>
        /// Gets the list of child configuration objects of configuration object
        /// </summary>
        IDictionary<string, IConfigObject> AssociatedConfigObjects { get; }

        /// <summary>
        /// Gets the localized name of the configuration object
        /// </summary>
        string LocalizedName { get; }

        /// <summary>
        /// Gets the default item of the configuration object
        /// </summary>
        string DefaultItem { get; }

        /// <summary>
        /// Gets the display name of the configuration object
        /// </summary>
        string DisplayName { get; }
    }
}
