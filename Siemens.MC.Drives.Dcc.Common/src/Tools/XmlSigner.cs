using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Class that contains the Algorithm for Signing the XML-File
    /// </summary>
    public sealed class XmlSigner : IDisposable
    {
        #region Members

        private string m_Comment;

        private HashAlgorithm m_Algorithm;

        private HashAlgorithm Algorithm
        {
            get { return m_Algorithm; }
            set
            {
                // If value is null then get default always MD5
                if (value == null)
                {
                    value = HashAlgorithm.Create("MD5");
                }
                m_Algorithm = value;
            }
        }

        public MemoryStream InputStream { get; private set; }

        #endregion

        #region Construction
        /// <summary>
        /// Constructor to create XmlSigner to add Signature in to the XML-File
        /// </summary>
        /// <param name="inputStream">Stream of the XML-File</param>
        /// <param name="comment">Comment that should be added</param>
        public XmlSigner(Stream inputStream, string comment = "")
        {
            // Check arguments
            ArgumentForSQ.VerifyNotNull(inputStream, "inputStream");
            ArgumentForSQ.VerifyNotNull(comment, "comment");

            if (InputStream == null)
            {
                InputStream = new MemoryStream();
            }

            m_Comment = ExtractCommentText(comment);

            long indexPosition = inputStream.Position;
            // go to begin of stream
            inputStream.Position = 0;
            inputStream.CopyTo(InputStream);
            // return MemoryStrema on the same position
            inputStream.Position = indexPosition;

            Algorithm = new MD5CryptoServiceProvider();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs the xml by appending the calculated hash as xml comment.
        /// </summary>
        public void SignXml()
        {
            PrepareXmlFileContent();

            AppendHashToXml();
        }

        /// <summary>
        /// Test the signature of the xml.
        /// </summary>
        /// <returns></returns>
        public bool IsSignatureValid()
        {
            SignXml();

            return m_OrigFileContent.Equals(m_SignedXmlContent);
        }
        #endregion

        #region Workerfunction

        /// <summary>
        /// Prepare the provided input stream by removing the signature.
        /// It will also extract the XMLContnet and signatures for further comparison.
        /// </summary>
        private void PrepareXmlFileContent()
        {
            if (InputStream == null)
            {
                return;
            }

            m_OrigFileContent = ReadAllTextFromStream();

            // Regex pattern that matches the 'xml content' followed by 'comment with the MD5 hash'
            string pattern = "^(.*)" + m_CommentPattern + "$";
            MatchCollection matchCollection = Regex.Matches(m_OrigFileContent, pattern, RegexOptions.Compiled | RegexOptions.Singleline);

            if (matchCollection.Count == 1)
            {
                Match first = matchCollection[0];
                // Comment enclosed in <!---->
                // Comment itself can be specified from 3rd group
                if (first.Groups.Count >= 4)
                {
                    m_Comment = first.Groups[3].ToString().Trim(); // Groups[3] -> Comment
                }

                if(first.Groups.Count >= 1)
                {
                    m_OrigFileContent = first.Groups[0].ToString().TrimEnd('\r', '\n'); // Groups[0] -> Match
                }

                if(first.Groups.Count >= 2)
                {
                    m_XmlContentWithoutSignature = first.Groups[1].ToString(); // Groups[1] -> XmlContent
                }
            }
            else if (matchCollection.Count == 0)
            {
                m_XmlContentWithoutSignature = m_OrigFileContent;
            }

            InputStream = StoreAllTextInStream(m_SignedXmlContent);
        }

        /// <summary>
        /// Append calculated hash to XmlFileContent
        /// </summary>
        private void AppendHashToXml()
        {
            m_SignedXmlContent = m_XmlContentWithoutSignature + PutCalculatedHashIntoXmlComment();
            InputStream = StoreAllTextInStream(m_SignedXmlContent);
        }

        /// <summary>
        /// Encapsulate the calculated hash into an Xml comment with the occurring tags
        /// </summary>
        /// <returns>Xml comment with calculated hash value</returns>
        private string PutCalculatedHashIntoXmlComment()
        {
            return "<!--" + GenerateHashOfXml() + Environment.NewLine + m_Comment + Environment.NewLine + "-->";
        }

        /// <summary>
        /// Generate hash value by m_XmlContentWithoutSignature+m_Comment
        /// </summary>
        /// <returns>hash value</returns>
        private string GenerateHashOfXml()
        {
            string str = m_XmlContentWithoutSignature + m_Comment;
            byte[] bytes = Encoding.ASCII.GetBytes(str);
            byte[] toHash = m_ByteMagic.Concat(bytes).ToArray();
            byte[] bytesHash = Algorithm.ComputeHash(toHash);

            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < bytesHash.Length; i++)
            {
                sBuilder.Append(bytesHash[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// Read all text from m_InputStream to string
        /// </summary>
        /// <returns></returns>
        private string ReadAllTextFromStream()
        {
            InputStream.Position = 0;
            StreamReader sr = null;
            try
            {
                MemoryStream ms = new MemoryStream();
                InputStream.CopyTo(ms);
                ms.Position = 0;
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            finally
            {
                sr?.Dispose();
            }
        }

        /// <summary>
        /// Store string content into the stream
        /// </summary>
        /// <param name="text">text to be stored into inputstream</param>
        /// <returns>Stream with text</returns>
        private static MemoryStream StoreAllTextInStream(string text)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(ms);
            streamWriter.Write(text);
            streamWriter.Flush();
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Extracting Text between Xml comment tags
        /// </summary>
        /// <param name="comment">Xml comment containing extra Text</param>
        /// <returns>Extracted text</returns>
        private string ExtractCommentText(string comment)
        {

            MatchCollection matchCollection = Regex.Matches(comment, m_CommentPattern, RegexOptions.Compiled | RegexOptions.Singleline);

            if (matchCollection.Count > 0)
            {
                comment = matchCollection[0].Groups[1].ToString();
            }

            comment = Regex.Replace(comment, "\n", " ", RegexOptions.Compiled);
            comment = Regex.Replace(comment, "-->", string.Empty, RegexOptions.Compiled);
            comment = Regex.Replace(comment, "<!--", string.Empty, RegexOptions.Compiled);

            return comment;
        }

        #endregion

        #region Private Members

        private readonly byte[] m_ByteMagic = {
 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private string m_OrigFileContent = "";

        // StreamContent without signature
        private string m_XmlContentWithoutSignature = "";
        private string m_SignedXmlContent = "";

        // RegEx pattern for all kind of strings between <!-- and -->
        private readonly string m_CommentPattern = "<!--([a-f,A-F,0-9]{32})(.*)-->(\\r\\n)*";

        #endregion

        #region IDisposable member
        /// <summary>
        /// Dispose XmlSigner Object
        /// Close the InputStream
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_Disposed = false; // to detect redundant calls

        /// <summary>
        /// Dispose XmlSigner Object
        /// Close the InputStream
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (m_Disposed == true)
            {
                return;
            }               

            if (disposing)
            {
                if(InputStream != null)
                    InputStream.Dispose();
            }

            m_Disposed = true;
        }
        #endregion
    }
}
