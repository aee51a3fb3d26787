/*
 * Models one data section: a data id, a result word, a data length and either a list of service
 * requests or raw bytes. When writing, sections are built from a request, a request list, raw
 * bytes or only an id; when reading, the stream constructor parses a summary header section as raw
 * bytes and any other id as a run of service requests. GetBytes writes id, result and a freshly
 * computed length, then raw bytes and then the requests.
 */
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
    /// <summary>
    /// Ydb DataSection Content Type
    /// </summary>
    internal class YdbDataSection
    {
        private const int s_YdbSectionProcessed = 1;
        private readonly DataIdType m_DataId;
        /// <summary>
        /// Not readonly because GetBytes recomputes it; after reading it holds the length stated in
        /// the stream.
        /// </summary>
        private uint m_DataLength;
        /// <summary>
        /// Starts empty so sections without requests still enumerate; the list constructor replaces
        /// it with the caller's list itself, not a copy.
        /// </summary>
        private readonly List<YdbServiceRequest> m_ServiceRequest = new List<YdbServiceRequest>();
        /// <summary>
        /// Null unless raw bytes were given or a summary header section was read.
        /// </summary>
        private readonly byte[] m_AdditionalInfo;
        /// <summary>
        /// Zero for every built section; read from the stream otherwise and written back unchanged
        /// by GetBytes.
        /// </summary>
        private readonly ushort m_SectionResult;

        public DataIdType DataId
        {
            get { return m_DataId; }
        }   

        public uint DataLength
        {
            get { return m_DataLength; }
        }

        public ushort SectionResult
        {
            get { return m_SectionResult; }
        }

        public List<YdbServiceRequest> YdbServRequest
        {
            get { return m_ServiceRequest; }
        }

        #region "Ctor"

        public YdbDataSection(DataIdType dataId, YdbServiceRequest servReq)
        {
            m_DataId = dataId;
            m_SectionResult = 0;

            m_ServiceRequest.Add(servReq);
        }

        public YdbDataSection(DataIdType dataId, List<YdbServiceRequest> servReqList)
        {
            m_DataId = dataId;
            m_SectionResult = 0;

            m_ServiceRequest = servReqList;
        }

        public YdbDataSection(DataIdType dataId)
        {
            m_DataId = dataId;
            m_SectionResult = 0;
        }

        public YdbDataSection(DataIdType dataId, byte[] additionalInfo)
        {
            m_DataId = dataId;
            m_SectionResult = 0;
            m_AdditionalInfo = additionalInfo;
        }

        public YdbDataSection(YdbStream stream)
        {
            ushort temp_shortValue;

            stream.GetBytes(out temp_shortValue);
            // The numeric id is passed to ConvertToEnum through its decimal string form.
            m_DataId = YdbTools.ConvertToEnum<DataIdType>(temp_shortValue.ToString());

            // DataSectionResult for CREATE and CONNECT should be empty, but all others are not!
            if (m_DataId == DataIdType.SummaryHeaderId)
            {
                // ZIPflag
                stream.GetBytes(out m_SectionResult);
                stream.GetBytes(out m_DataLength);
                // The summary header body is taken as exactly DataLength raw bytes, with no
                // service requests.
                stream.GetBytes(out m_AdditionalInfo, (int)m_DataLength);
            }
            else
            {
                // ZIPflag
                stream.GetBytes(out m_SectionResult);
                stream.GetBytes(out m_DataLength);

                int dlength = 0;
                // Requests are read while the consumed byte count is below the stated length.
                // Example: length 26 with requests of 6 and 0 payload bytes counts 16, then 26,
                // and stops.
                while ((uint)dlength < m_DataLength)
                {
                    YdbServiceRequest temp = new YdbServiceRequest(stream);
                    m_ServiceRequest.Add(temp);
                    dlength += (int)temp.Length + 10; // header is 10 bytes long (4[length]+2[serviceType]+4[serviceHandle])
                }
            }
        }
        #endregion

        #region "Public"

        public byte[] GetRawData()
        {
            // Returns a copy so the caller cannot change the stored bytes; call only when
            // RawDataIsAvailable is true, since Clone on null throws.
            return (byte[]) m_AdditionalInfo.Clone();
        }

        public bool RawDataIsAvailable()
        {
            return m_AdditionalInfo != null;
        }

        public byte[] GetBytes()
        {
            var memStream = new MemoryStream(100);
            YdbStream stream = new YdbStream(memStream);

            stream.WriteLittleEndian((ushort)m_DataId);
            stream.WriteLittleEndian(m_SectionResult);
            // Reset first so calling GetBytes again does not add to the previous total.
            m_DataLength = 0;

            // Calculate DataLength
            if (m_AdditionalInfo != null)
            {
                m_DataLength += (uint) m_AdditionalInfo.Length;
            }

            foreach (var request in m_ServiceRequest)
            {
                // The length covers raw bytes and each request's serialized bytes but not this
                // section's own id, result and length fields; each request is serialized once here
                // and again when written.
                m_DataLength += (uint) request.GetBytes().Length;
            }
            
            // Example: two requests of 16 and 10 bytes with no raw data write a length of 26.
            stream.WriteLittleEndian(m_DataLength);

            if (m_AdditionalInfo != null)
            {
                stream.Write(m_AdditionalInfo);
            }

            // Write data requests
            foreach (var request in m_ServiceRequest)
            {
                stream.Write(request.GetBytes());
            }

            return stream.GetBytes();
        }

        #endregion
    }
}
