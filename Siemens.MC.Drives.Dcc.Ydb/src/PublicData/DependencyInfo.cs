/*
 * Holds a header version stamp and a list of ChartDependency entries, and serializes them in this
 * order: header stamp, a 16-bit count, then for each entry a 32-bit path length, the path as ASCII
 * bytes and the expected version stamp. The stream constructor reads the same layout and hands
 * each entry to ChartDependency's stream constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public class DependencyInfo
    {
        #region Fields

        private readonly UmcVersionStamp m_VersionHeader;

        #endregion

        #region Properties

        /// <summary>
        /// Settable so ChartIdUpdater can swap in a rebuilt list. AddDependency appends to
        /// whichever list is current.
        /// </summary>
        public IList<ChartDependency> VerDependend { get; set; }

        public UmcVersionStamp VerHeader
        {
            get { return m_VersionHeader; }
        }

        #endregion

        #region Constructor

        public DependencyInfo(UmcVersionStamp verHeader)
        {
            m_VersionHeader = verHeader;
            VerDependend = new List<ChartDependency>();
        }

        public DependencyInfo(YdbStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The stream must not be null!");
            }

            m_VersionHeader = new UmcVersionStamp(stream);

            VerDependend = new List<ChartDependency>();

            //add all dependencies
            ushort sizedependList = BitConverter.ToUInt16(stream.GetBytes(2), 0);

            for (int i = 0; i < sizedependList; i++)
            {
                var cDep = new ChartDependency(stream);
                VerDependend.Add(cDep);
            }
        }

        public void AddDependency(ChartDependency chartDependency)
        {
            VerDependend.Add(chartDependency);
        }

        #endregion

        #region GetBytes

        public byte[] GetBytes()
        {
            var stream = new YdbStream(new MemoryStream(100));

            //VerHeader
            stream.Write(m_VersionHeader.GetBytes());

            //VerDependend
            stream.WriteLittleEndian(Convert.ToUInt16(VerDependend.Count));
            // The count above is written as a 16-bit value; Convert.ToUInt16 throws
            // OverflowException for more than 65535 entries.
            for (int i = 0; i < VerDependend.Count; i++)
            {
                //path len
                var pathDependLen = (uint) VerDependend[i].DependencyPath.Length;
                // The length is the character count. ASCII writes one byte per character, so it
                // equals the number of path bytes that follow, which the reader's length-prefixed
                // string read depends on.
                stream.WriteLittleEndian(pathDependLen);

                //path
                var path = new ASCIIEncoding().GetBytes(VerDependend[i].DependencyPath);
                stream.Write(path);

                //version expected
                stream.Write(VerDependend[i].VersionExpected.GetBytes());
            }

            return stream.GetBytes();
        }

        #endregion
    }
}
