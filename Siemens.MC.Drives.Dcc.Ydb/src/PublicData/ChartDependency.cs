/*
 * Describes one versioned dependency of a chart: which chart (ChartIdDoId), what kind of data it
 * depends on, the file path of that data under CFG\CFOCON, and the UmcVersionStamp expected for
 * it. When built from a Chart, the dependency type decides the path, using the chart folder. When
 * read from a YdbStream, the path comes first, and both the chart identity and the type are
 * recovered from it: the chart from the directory name and the type from the file name. All fields
 * are readonly, so a changed dependency is made by constructing a new one, as ChartIdUpdater does.
 */
using System;
using System.IO;
using Siemens.MC.Drives.Dcc.Common.Upload;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public class ChartDependency
    {
        #region Fields

        private readonly ushort m_ChartIdDoId;

        private readonly ChartDependencyType m_Type;

        private readonly string m_DependencyPath;

        private readonly UmcVersionStamp m_VersionExpected;

        #endregion

        #region Properties

        public ushort ChartIdDoId
        {
            get { return m_ChartIdDoId; }
        }

        public string DependencyPath
        {
            get { return m_DependencyPath; }
        }

        public ChartDependencyType Type
        {
            get { return m_Type; }
        }

        public UmcVersionStamp VersionExpected
        {
            get { return m_VersionExpected; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes ChartIdDoId and ChartFolder from the chart at the moment of the call. Example: a
        /// chart folder F with DependencyInstances gives CFG\CFOCON\F\creation.ydb. DependencyNone,
        /// DependencyConnections and any unlisted type give an empty path.
        /// </summary>
        public ChartDependency(Chart chart, UmcVersionStamp verExpected, ChartDependencyType dependencyType)
        {
            if (chart == null)
            {
                throw new ArgumentNullException("chart", "The Chart must not be null!");
            }

            if (verExpected == null)
            {
                throw new ArgumentNullException("verExpected", "The UmcVersionStamp must not be null!");
            }

            m_VersionExpected = verExpected;
            m_Type = dependencyType;
            m_ChartIdDoId = chart.ChartIdDoId;

            switch (dependencyType)
            {
            case ChartDependencyType.DependencyNone:
                m_DependencyPath = string.Empty;
                break;

            case ChartDependencyType.DependencyInstances:
                m_DependencyPath = @"CFG\CFOCON\" + chart.ChartFolder + @"\creation.ydb";
                break;

            case ChartDependencyType.DependencyRtgroups:
                m_DependencyPath = @"CFG\CFOCON\" + chart.ChartFolder + @"\groups.ydb";
                break;

            case ChartDependencyType.DependencyConnections:
                //kein Pfad
                m_DependencyPath = string.Empty; 
                break;

            default:
                m_DependencyPath = string.Empty;
                break;
            }
        }

        /// <summary>
        /// Expects a length-prefixed path string followed by a UmcVersionStamp, the layout
        /// DependencyInfo.GetBytes writes for each entry.
        /// </summary>
        public ChartDependency(YdbStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The Stream must not be null!");
            }

            //get the path
            stream.GetBytes(out m_DependencyPath);

            m_VersionExpected = new UmcVersionStamp(stream);

            // The chart identity is not stored separately in the stream. Instead, the name of the
            // folder holding the file is handed to a helper whose ChartIdAndDoId supplies
            // ChartIdDoId.
            var tool = new DccChartDirNameOnSinamics(new FileInfo(m_DependencyPath).Directory.Name);
            m_ChartIdDoId = tool.ChartIdAndDoId;

            string strFileName = new FileInfo(m_DependencyPath).Name;
            // File names are compared in lower case, so GROUPS.YDB maps the same as groups.ydb.
            // Any other file name throws NotImplementedException, which also aborts reading the
            // DependencyInfo that contains this entry.
            switch (strFileName.ToLower())
            {
            case "groups.ydb":
                m_Type = ChartDependencyType.DependencyRtgroups;
                break;

            case "creation.ydb":
                m_Type = ChartDependencyType.DependencyInstances;
                break;

            case "connect.ydb":
                m_Type = ChartDependencyType.DependencyConnections;
                break;

            default:
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Copies the path, type and chart id, and builds a new UmcVersionStamp from the source's
        /// stamp instead of sharing the same object.
        /// </summary>
        public ChartDependency(ChartDependency chartDep)
        {
            if (chartDep == null)
            {
                throw new ArgumentNullException("chartDep", "The ChartDependency must not be null!");
            }

            m_VersionExpected = new UmcVersionStamp(chartDep.m_VersionExpected);
            m_Type = chartDep.m_Type;
            m_ChartIdDoId = chartDep.m_ChartIdDoId;
            m_DependencyPath = chartDep.m_DependencyPath;
        }

        #endregion
    }
}
