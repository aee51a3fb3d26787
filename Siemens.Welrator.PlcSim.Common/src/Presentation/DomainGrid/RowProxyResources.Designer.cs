using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.Common.Presentation.DomainGrid
{
    /// <summary>
    /// Strongly typed resource class for the texts of <see cref="RowProxy{T}"/>.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class RowProxyResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal RowProxyResources()
        {
        }

        /// <summary>
        /// Gets the cached resource manager of this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Siemens.Welrator.PlcSim.VariableService.RowProxyResources", typeof(RowProxyResources).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Gets or sets the culture used for resource lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Gets the localized text describing the creation of a row.
        /// </summary>
        internal static string CreateRow => ResourceManager.GetString("CreateRow", resourceCulture);
    }
}
