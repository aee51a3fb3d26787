/*
 * Loads the metadata of every installed target system once, when the registry DLC is attached, and
 * keeps it in an array indexed by load order. Loading takes three passes. First, every XML file in
 * the target-systems directory is parsed. Next, base-system inheritance is resolved. Finally, each
 * meta is adjusted by its optional configurator service. All files are read before the later
 * passes because a base system may sit in any file. Callers obtain the shared instance through
 * Load and then look entries up by index or by name.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.IO;
using System.Xml;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Holds the descriptions of all installed target systems.
    /// </summary>
    internal sealed class TargetRegistry : AbstractDlcBase
    {
        /// <summary>
        /// The value -1 means the temporary DLC id has not been looked up yet. After the first
        /// Load, the id is cached for every later call.
        /// </summary>
        private static int s_DlcId = -1;
        private TargetMeta[] m_InstalledMetas;

        public int InstalledMetaCount
        {
            get { return m_InstalledMetas.Length; }
        }

        private TargetRegistry()
        {
        }

        public TargetMeta GetInstalledMeta(int index)
        {
            return m_InstalledMetas[index];
        }

        /// <summary>
        /// Linear search that returns the first index whose name matches, or -1. Null entries are
        /// skipped, so the method can be used while the array is still being filled.
        /// </summary>
        public int GetInstalledMetaIndex(string targetSystemName)
        {
            for (int i = 0; i < m_InstalledMetas.Length; i++)
            {
                TargetMeta targetMeta = m_InstalledMetas[i];
                if (targetMeta != null && targetMeta.Name == targetSystemName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static TargetRegistry Load(IWorkingContext workingContext)
        {
            if (s_DlcId == -1)
            {
                s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.TargetRegistry");
            }
            return Tools.LoadDlcId<TargetRegistry>(workingContext, s_DlcId);
        }

        #region AbstractDlcBase overrides

        protected override void DlcPostAttach()
        {
            ReadMeta();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Each meta is created with its file index, so m_InstalledMetas[i] and loadInfos[i]
        /// describe the same file.
        /// </summary>
        private void ReadMeta()
        {
            using (IPackagingService pkgSrv = PackagingAccess.Open(Constants.Paths.TargetSystemsDirectory))
            {
                string[] files = pkgSrv.GetFiles("*.xml");
                TargetMeta.LoadInfo[] loadInfos = new TargetMeta.LoadInfo[files.Length];
                m_InstalledMetas = new TargetMeta[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    string text = files[i];
                    using (Stream stream = pkgSrv.OpenStream(text))
                    {
                        using (SimpleXmlReader xmlReader = new SimpleXmlReader(stream, text))
                        {
                            // Each file must start with a TargetSystem element; any other root
                            // aborts the whole load with an exception.
                            if (!xmlReader.ReadNextElement() || xmlReader.Name != "TargetSystem")
                            {
                                throw xmlReader.NewException("Element 'TargetSystem' expected");
                            }
                            TargetMeta targetMeta = new TargetMeta(i);
                            TargetMeta.LoadInfo loadInfo = targetMeta.ReadXml(xmlReader, WorkingContext);
                            // Only already-read entries are searched, since later slots are still
                            // null. The second file carrying a name therefore throws, and loading
                            // stops.
                            if (GetInstalledMetaIndex(targetMeta.Name) >= 0)
                            {
                                throw new XmlException(string.Format("Multiple target systems with the name '{0}' present", targetMeta.Name));
                            }
                            m_InstalledMetas[i] = targetMeta;
                            loadInfos[i] = loadInfo;
                        }
                    }
                }
                // Base resolution runs before configuration, so configurators see metas that
                // already include their inherited settings.
                for (int j = 0; j < m_InstalledMetas.Length; j++)
                {
                    ApplyBaseMeta(j, loadInfos, 1);
                }
                for (int k = 0; k < m_InstalledMetas.Length; k++)
                {
                    ApplyConfiguration(m_InstalledMetas[k], loadInfos[k].Configurator);
                }
            }
        }

        /// <summary>
        /// Recurses into the base first so that it is complete before being applied. Clearing
        /// BaseName afterwards makes any later visit return at once, so each meta inherits exactly
        /// once. A chain deeper than the number of metas must contain a cycle. Example with three
        /// metas A→B→C→A: depths 1, 2 and 3 are reached, and at C depth 3 ≥ 3 throws.
        /// </summary>
        private void ApplyBaseMeta(int index, TargetMeta.LoadInfo[] loadInfos, int depth)
        {
            TargetMeta.LoadInfo loadInfo = loadInfos[index];
            if (!string.IsNullOrEmpty(loadInfo.BaseName))
            {
                TargetMeta targetMeta = m_InstalledMetas[index];
                int installedMetaIndex = GetInstalledMetaIndex(loadInfo.BaseName);
                if (installedMetaIndex < 0)
                {
                    throw new XmlException(string.Format("Target system '{0}' references unknown base system '{1}'", targetMeta.Name, loadInfo.BaseName));
                }
                if (depth >= m_InstalledMetas.Length)
                {
                    throw new XmlException(string.Format("Circular base system reference at target system '{0}'", targetMeta.Name));
                }
                ApplyBaseMeta(installedMetaIndex, loadInfos, depth + 1);
                targetMeta.ApplyBaseMeta(m_InstalledMetas[installedMetaIndex], loadInfo);
                loadInfo.BaseName = null;
            }
        }

        /// <summary>
        /// A null or empty service id means no configurator is used. Otherwise the configurator DLC
        /// adjusts a configuration taken from the meta, and the adjusted configuration is written
        /// back.
        /// </summary>
        private void ApplyConfiguration(TargetMeta targetMeta, string serviceId)
        {
            if (!string.IsNullOrEmpty(serviceId))
            {
                ITargetMetaConfigurator targetMetaConfigurator = Tools.LoadDlc<ITargetMetaConfigurator>(WorkingContext, serviceId);
                TargetMetaConfiguration configuration = targetMeta.GetConfiguration();
                targetMetaConfigurator.AdjustConfiguration(targetMeta, configuration);
                targetMeta.ApplyConfiguration(configuration);
            }
        }

        #endregion
    }
}
