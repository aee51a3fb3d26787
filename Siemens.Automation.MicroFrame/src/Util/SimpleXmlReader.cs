using System;
using System.IO;
using System.Xml;

namespace Siemens.Automation.MicroFrame.Util
{
    /// <summary>
    /// Simplified XML element reader.
    /// </summary>
    public sealed class SimpleXmlReader : IDisposable
    {
        /// <summary>
        /// Walks one nesting level at a time. ReadNextElement returns each element of the current
        /// level, EnterElement descends into the current element, and LeaveElement skips the rest
        /// of the level and returns to the parent.
        /// </summary>
        private readonly XmlReader m_Reader;
        private readonly string m_FileName;
        /// <summary>
        /// Set once the end tag of the entered element or the end of input is reached.
        /// ReadNextElement then returns false until LeaveElement clears it.
        /// </summary>
        private bool m_ElementEnd;
        /// <summary>
        /// True after a plain Read, so the next call skips the current node with its whole subtree
        /// unless EnterElement cleared it.
        /// </summary>
        private bool m_SkipCurrent;
        /// <summary>
        /// A one-shot push-back of the last element.
        /// </summary>
        private bool m_Reread;

        /// <summary>
        /// Gets the name of the current node.
        /// </summary>
        public string Name
        {
            get { return m_Reader.Name; }
        }

        /// <summary>
        /// Gets a value indicating whether the reader is positioned at the end of the stream.
        /// </summary>
        public bool EOF
        {
            get { return m_Reader.EOF; }
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public SimpleXmlReader(string fileName)
        {
            m_FileName = fileName;
            m_Reader = XmlReader.Create(fileName);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public SimpleXmlReader(Stream stream)
        {
            // Used only as the prefix of exception messages.
            m_FileName = "Stream";
            // Default settings leave CloseInput false, so disposing this reader does not close the
            // stream; the caller keeps ownership.
            m_Reader = XmlReader.Create(stream);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public SimpleXmlReader(Stream stream, string name)
        {
            m_FileName = name;
            m_Reader = XmlReader.Create(stream);
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public SimpleXmlReader(TextReader textReader)
        {
            m_FileName = "TextReader";
            m_Reader = XmlReader.Create(textReader);
        }

        /// <summary>
        /// Moves to the next XML element.
        /// </summary>
        public bool ReadNextElement()
        {
            if (m_Reread)
            {
                m_Reread = false;
                // Returns false again if the push-back came after the end of the level.
                return !m_ElementEnd;
            }

            if (m_ElementEnd)
                return false;

            do
            {
                // Skip on a non-element node advances a single node; on an element it jumps past
                // the whole subtree.
                if (m_SkipCurrent)
                    m_Reader.Skip();
                else
                {
                    m_Reader.Read();
                    m_SkipCurrent = true; // Always skip children of elements we haven't read
                }

                // An EndElement here is the end tag of the entered element, so the level is
                // finished. Text, comments and whitespace are passed over by the loop.
                if (m_Reader.ReadState != ReadState.Interactive || m_Reader.NodeType == XmlNodeType.EndElement)
                {
                    m_ElementEnd = true;
                    return false;
                }
            } while (m_Reader.NodeType != XmlNodeType.Element);

            return true;
        }

        /// <summary>
        /// Makes the next call to ReadNextElement return the most recently read element again.
        /// </summary>
        public void RereadLastElement()
        {
            m_Reread = true;
        }

        /// <summary>
        /// Checks for an optional element.
        /// </summary>
        public bool ReadOptionalElement(string name)
        {
            if (ReadNextElement())
            {
                // On a name mismatch the element is pushed back so the caller can read it again.
                if (m_Reader.Name == name)
                    return true;

                RereadLastElement();
            }

            return false;
        }

        /// <summary>
        /// Checks for a required element.
        /// </summary>
        public bool ReadRequiredElement(string name, bool acceptEnd)
        {
            // A different element always throws. Reaching the end of the level throws only when
            // acceptEnd is false.
            if (ReadNextElement())
            {
                if (m_Reader.Name == name)
                    return true;
            }
            else if (acceptEnd)
                return false;

            throw NewException($"Element '{name}' expected");
        }

        /// <summary>
        /// Moves to the next element with the specified name.
        /// </summary>
        public bool SkipToElement(string name)
        {
            // Elements passed over are skipped together with their subtrees.
            while (ReadNextElement())
            {
                if (m_Reader.Name == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the value of the attribute with the specified name.
        /// </summary>
        public string GetAttribute(string attributeName)
        {
            return m_Reader.GetAttribute(attributeName);
        }

        /// <summary>
        /// Gets the value of the attribute with the specified name and namespace URI.
        /// </summary>
        public string GetAttribute(string attributeName, string namespaceURI)
        {
            return m_Reader.GetAttribute(attributeName, namespaceURI);
        }

        /// <summary>
        /// Like GetAttribute, but returns the specified default value instead of null if the attribute cannot be found.
        /// </summary>
        public string GetAttributeOrDefault(string attributeName, string defaultValue)
        {
            return m_Reader.GetAttribute(attributeName) ?? defaultValue;
        }

        /// <summary>
        /// Returns the value of the specified attribute. The method throws an XMLException
        /// if the attribute is unspecified.
        /// </summary>
        public string GetRequiredAttribute(string attributeName)
        {
            // An empty attribute value counts as present; only a missing attribute throws.
            var result = m_Reader.GetAttribute(attributeName);
            if (result == null)
                throw NewException($"Element '{m_Reader.Name}' missing required attribute '{attributeName}'");

            return result;
        }

        /// <summary>
        /// Reads the content of the current element and returns it as a string.
        /// Call this method while the reader is positioned on an element with text content.
        /// </summary>
        public string ReadContent()
        {
            // An empty element has no content nodes, so the method returns an empty string without
            // moving.
            if (m_Reader.NodeType == XmlNodeType.Element && !m_Reader.IsEmptyElement)
            {
                var elementName = m_Reader.Name;
                m_Reader.Read();
                var result = m_Reader.ReadContentAsString();
                // Reading stops at the first node that is not text. Anything other than the end
                // tag means a child element. The reader is left on the end tag, which the next
                // ReadNextElement steps past.
                if (m_Reader.NodeType != XmlNodeType.EndElement)
                    throw NewException($"Element '{elementName}' cannot contain child elements");
                return result;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads Base64 encoded text and decodes it. Decoded binary bytes are returned in the buffer.
        /// Call this method while the reader is positioned on an element with text content.
        /// </summary>
        public int ReadContentAsBase64(byte[] buffer, int index, int count)
        {
            if (m_Reader.NodeType == XmlNodeType.Element && !m_Reader.IsEmptyElement)
            {
                var elementName = m_Reader.Name;
                m_Reader.Read();
                var result = m_Reader.ReadContentAsBase64(buffer, index, count);
                // A Text node may remain when the buffer filled before the content ended, so only
                // other node kinds mean a child element.
                if (m_Reader.NodeType != XmlNodeType.Text && m_Reader.NodeType != XmlNodeType.EndElement)
                    throw NewException($"Element '{elementName}' cannot contain child elements");
                return result;
            }

            // A Text node here means a previous call filled its buffer before the content ended.
            if (m_Reader.NodeType == XmlNodeType.Text)
                return m_Reader.ReadContentAsBase64(buffer, index, count);

            return 0;
        }

        /// <summary>
        /// Enters the current element.
        /// </summary>
        public void EnterElement()
        {
            // XmlReader reports no end tag for an empty element, so entering one marks the level
            // as ended at once.
            if (m_Reader.NodeType == XmlNodeType.Element && !m_Reader.IsEmptyElement)
                m_SkipCurrent = false;
            else
                m_ElementEnd = true;
        }

        /// <summary>
        /// Leaves the current element.
        /// </summary>
        public void LeaveElement()
        {
            // Reads out the rest of the level. The reader is then on the end tag, which the next
            // ReadNextElement skips.
            while (ReadNextElement())
            {
            }
            // Clearing the flag lets reading continue with the parent's following siblings.
            m_ElementEnd = false;
        }

        /// <summary>
        /// Looks up the current namespace URI for the specified prefix.
        /// </summary>
        public string LookupNamespace(string prefix)
        {
            return m_Reader.LookupNamespace(prefix);
        }

        /// <summary>
        /// Closes the reader.
        /// </summary>
        public void Close()
        {
            m_Reader.Close();
        }

        /// <summary>
        /// Returns a new XML exception.
        /// </summary>
        public XmlException NewException(string message)
        {
            // The exception is returned, not thrown. Line and position are added when the
            // underlying reader tracks them.
            var fullMessage = $"{m_FileName}: {message}";
            var lineInfo = m_Reader as IXmlLineInfo;
            return lineInfo != null ? new XmlException(fullMessage, null, lineInfo.LineNumber, lineInfo.LinePosition) : new XmlException(fullMessage);
        }

        /// <summary>
        /// Returns a new XML exception for a missing required element.
        /// </summary>
        public XmlException NewMissingRequiredElementException(string elementName)
        {
            return NewException($"Missing required element '{elementName}'");
        }

        /// <summary>
        /// Returns a new XML exception for a duplicate element.
        /// </summary>
        public XmlException NewDuplicateElementException()
        {
            return NewException($"Duplicate element definition '{m_Reader.Name}'");
        }

        /// <summary>
        /// Returns a new XML exception for an unexpected element.
        /// </summary>
        public XmlException NewUnexpectedElementException()
        {
            return NewException($"Unexpected element '{m_Reader.Name}'");
        }

        /// <summary>
        /// Releases the underlying reader.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)m_Reader).Dispose();
        }
    }
}
