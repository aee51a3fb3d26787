// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): members the DCC parts (048) use.
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.CommonServices.Library;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The source cultures a library version's texts are kept in.</summary>
    public partial class SourceCultureManager
    {
        public SourceCultureManager(IEnumerable<CultureInfo> cultures)
        {
            Cultures = new List<CultureInfo>(cultures);
        }

        public IList<CultureInfo> Cultures { get; private set; }
    }

    public abstract partial class ByRefVersionCreator
    {
        private static readonly Dictionary<IVersionObject, SourceCultureManager> s_VersionCultures = new Dictionary<IVersionObject, SourceCultureManager>();

        /// <summary>
        /// The culture manager a new version starts with: the one set on it, else the current UI culture
        /// (the stand-in's projects keep one editing language).
        /// </summary>
        protected static SourceCultureManager GetDefaultSourceCultureManager(IVersionObject versionObject)
        {
            lock (s_VersionCultures)
            {
                return versionObject != null && s_VersionCultures.TryGetValue(versionObject, out SourceCultureManager manager)
                    ? manager
                    : new SourceCultureManager(new[] { CultureInfo.CurrentUICulture });
            }
        }

        /// <summary>Sets the cultures of the version.</summary>
        protected static void SetCultures(IVersionObject versionObject, SourceCultureManager cultureManager)
        {
            if (versionObject == null)
            {
                return;
            }
            lock (s_VersionCultures)
            {
                s_VersionCultures[versionObject] = cultureManager;
            }
        }

        /// <summary>The cultures set on the version, or null.</summary>
        public static SourceCultureManager GetSourceCultures(IVersionObject versionObject)
        {
            lock (s_VersionCultures)
            {
                return versionObject != null && s_VersionCultures.TryGetValue(versionObject, out SourceCultureManager manager) ? manager : null;
            }
        }
    }
}
