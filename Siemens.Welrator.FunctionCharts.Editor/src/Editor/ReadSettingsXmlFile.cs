/*
 * Reads a settings XML file from a target file set and turns it into a list of SettingsEntry
 * objects. The caller's list is filled by ReadFromConfigSection, which streams the file forward
 * until a SettingViews start element appears. From then on, each PropertyPage, PropertyViewControl
 * or UserControl element becomes one entry. Private helpers fill each entry; each one reads nested
 * elements until it meets its own end tag and hands the reader back positioned there. A HelpId
 * element adds no entry but copies its text onto entries. Quoted element text has its surrounding
 * quotes stripped by RemoveQuotes.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    public class ReadSettingsXmlFile
    {
        /// <summary>
        /// Matched with case-sensitive string comparison against reader.Name, which is the
        /// qualified name, so an element with a namespace prefix matches none of these tags.
        /// </summary>
        private const string TAG_SETTINGSVIEWS = "SettingViews";
        private const string TAG_PROPERTYPAGE = "PropertyPage";
        private const string TAG_PROPERTYVIEWCONTROL = "PropertyViewControl";
        private const string TAG_USERCONTROL = "UserControl";
        private const string TAG_HELPID = "HelpId";
        private const string TAG_RESOURCELOCATION = "ResourceLocation";
        private const string TAG_HEADERNAME = "HeaderName";
        private const string TAG_PROPERTYPAGELAYOUT = "PropertyPageLayout";
        private const string TAG_DOMAINGRIDUSERCONTROL = "DomainGridUserControl";
        private const string TAG_PROPERTYCONTAINER = "PropertyContainerDlc";
        private const string TAG_VIEWID = "ViewId";
        private const string TAG_ASSEMBLY = "Assembly";
        private const string TAG_NAMESPACE = "Namespace";
        private const string TAG_CONTROLID = "ControlId";
        private const string TAG_DOMAINGRIDLAYOUT = "DomainGridLayout";

        private string m_XmlFile;
        private ITargetFileSet m_FileSet;

        /// <summary>
        /// Only stores the file set and file name; the file is opened fresh on every
        /// ReadFromConfigSection call, so the file set must still be usable when that call is made.
        /// </summary>
        public ReadSettingsXmlFile(ITargetFileSet fileSet, string xmlFile)
        {
            m_FileSet = fileSet;
            m_XmlFile = xmlFile;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it first. Returns true once at least one
        /// entry has been added, and false if the section is missing or holds no recognized
        /// element.
        /// </summary>
        public bool ReadFromConfigSection(IList<SettingsEntry> settingViews)
        {
            bool result = false;
            string sectionName = TAG_SETTINGSVIEWS;
            try
            {
                using (Stream stream = m_FileSet.Open(m_XmlFile))
                {
                    using (XmlTextReader reader = new XmlTextReader(stream))
                    {
                        // External resources are not resolved, and a document containing a DTD
                        // makes the reader throw XmlException, which the catch below absorbs.
                        reader.XmlResolver = null;
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        //set once the settings section has been entered
                        bool sectionMatch = false;
                        // The pending entry collects fields until its element ends. It is replaced
                        // after each add, so every list item is a separate object and fields read
                        // for one element never carry into the next.
                        SettingsEntry settingsEntry = new SettingsEntry();
                        while (reader.Read())
                        {
                            // The section check runs before the switch in the same pass, so the
                            // SettingViews element itself also reaches the switch, where it
                            // matches no case.
                            if ((!sectionMatch) && (reader.IsStartElement()) &&
                                (reader.Name == sectionName))
                            {
                                sectionMatch = true;
                            }
                            if (sectionMatch && reader.IsStartElement())
                            {
                                switch (reader.Name)
                                {
                                    case TAG_PROPERTYPAGE:
                                        settingsEntry.Key = SettingsEntryId.PropertyPage;
                                        ReadPropertyPage(reader, settingsEntry);
                                        settingViews.Add(settingsEntry);
                                        settingsEntry = new SettingsEntry();
                                        result = true;
                                        break;
                                    case TAG_PROPERTYVIEWCONTROL:
                                        settingsEntry.Key = SettingsEntryId.PropertyViewControl;
                                        ReadPropertyPage(reader, settingsEntry);
                                        settingViews.Add(settingsEntry);
                                        settingsEntry = new SettingsEntry();
                                        result = true;
                                        break;
                                    case TAG_USERCONTROL:
                                        settingsEntry.Key = SettingsEntryId.ViewId;
                                        ReadUserControl(reader, settingsEntry);
                                        settingViews.Add(settingsEntry);
                                        settingsEntry = new SettingsEntry();
                                        result = true;
                                        break;
                                    // HelpId adds no entry of its own; it sets HelpId on the entries
                                    // read so far and on the next one.
                                    case TAG_HELPID:
                                        // Example: PropertyPage A, then HelpId "H", then
                                        // UserControl B, then UserControl C gives A and B the help
                                        // id "H". C keeps a null HelpId because it starts from a
                                        // fresh entry. A later HelpId overwrites the value on
                                        // every entry already in the list.
                                        ReadHelpId(reader, settingsEntry);
                                        foreach (SettingsEntry entry in settingViews)
                                            entry.HelpId = settingsEntry.HelpId;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException) 
            {
            }
            // On XmlException, the entries added before the error stay in the caller's list, and
            // the method returns true if any were added.
            return result;
        }

        /// <summary>
        /// Handles both forms: when the text sits directly in HelpId, the Text branch takes it.
        /// When a nested element appears, ReadString takes that element's text. The last value seen
        /// wins, and the loop stops at the HelpId end tag.
        /// </summary>
        private void ReadHelpId(XmlTextReader reader, SettingsEntry settingsEntry)
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    settingsEntry.HelpId = reader.ReadString();
                }
                else if (XmlNodeType.Text == reader.NodeType)
                {
                    settingsEntry.HelpId = reader.Value;
                }
                else if (XmlNodeType.EndElement == reader.NodeType
                    && reader.Name == TAG_HELPID)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Serves both PropertyPage and PropertyViewControl entries. It reads child elements in any
        /// order until an end tag named PropertyPage, and only the tags listed in the switch are
        /// stored.
        /// </summary>
        private void ReadPropertyPage(XmlTextReader reader, SettingsEntry settingsEntry)
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    string info;
                    switch (reader.Name)
                    {
                        case TAG_RESOURCELOCATION:
                            ReadResourceLocation(reader, settingsEntry);
                            break;
                        case TAG_HEADERNAME:
                            info = reader.ReadString();
                            settingsEntry.HeaderName = RemoveQuotes(info);
                            break;
                        case TAG_PROPERTYPAGELAYOUT:
                            info = reader.ReadString();
                            // Layout names are appended in document order, and that order is kept
                            // in PropertyPageLayout.
                            settingsEntry.PropertyPageLayout.Add(RemoveQuotes(info));
                            break;
                        case TAG_DOMAINGRIDUSERCONTROL:
                            ReadDomainGridUserControl(reader, settingsEntry);
                            break;
                        case TAG_PROPERTYCONTAINER:
                            info = reader.ReadString();
                            break;
                        default:
                            break;
                    }
                }
                else if (XmlNodeType.EndElement == reader.NodeType
                    && reader.Name == TAG_PROPERTYPAGE)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Fills ViewId, header name and resource location for a UserControl entry. It ignores
        /// other child elements and stops at the UserControl end tag.
        /// </summary>
        private void ReadUserControl(XmlTextReader reader, SettingsEntry settingsEntry)
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    string info;
                    switch (reader.Name)
                    {
                        case TAG_VIEWID:
                            info = reader.ReadString();
                            settingsEntry.ViewId = RemoveQuotes(info);
                            break;
                        case TAG_RESOURCELOCATION:
                            ReadResourceLocation(reader, settingsEntry);
                            break;
                        case TAG_HEADERNAME:
                            info = reader.ReadString();
                            settingsEntry.HeaderName = RemoveQuotes(info);
                            break;
                        default:
                            break;
                    }
                }
                else if (XmlNodeType.EndElement == reader.NodeType
                    && reader.Name == TAG_USERCONTROL)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads Assembly and Namespace in either order. If a tag repeats, the later value replaces
        /// the earlier one.
        /// </summary>
        private void ReadResourceLocation(XmlTextReader reader, SettingsEntry settingsEntry)
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    string info;
                    switch (reader.Name)
                    {
                        case TAG_ASSEMBLY:
                            info = reader.ReadString();
                            settingsEntry.ResourceAssembly = RemoveQuotes(info);
                            break;
                        case TAG_NAMESPACE:
                            info = reader.ReadString();
                            settingsEntry.ResourceNamespace = RemoveQuotes(info);
                            break;
                        default:
                            // Any other start element ends this helper at once. The reader stays
                            // on that element, and the caller's loop carries on from there.
                            return;
                    }
                }
                else if (XmlNodeType.EndElement == reader.NodeType
                    && reader.Name == TAG_RESOURCELOCATION)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Expected XML structure:
        /// <DomainGridUserControl>
        /// <ControlId>"id1"</ControlId>
        /// <DomainGridLayout>"xml1.xml"</DomainGridLayout>
        /// </DomainGridUserControl>
        /// </summary>
        private void ReadDomainGridUserControl(XmlTextReader reader, SettingsEntry settingsEntry)
        {
            // Both values start empty for each DomainGridUserControl element, so a pair is built
            // only from that element's own children.
            string controlId = "";
            string xmlFile = ""; ;
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    switch (reader.Name)
                    {
                        case TAG_CONTROLID:
                            controlId = RemoveQuotes(reader.ReadString());
                            break;
                        case TAG_DOMAINGRIDLAYOUT:
                            xmlFile = RemoveQuotes(reader.ReadString());
                            break;
                        default:
                            // Leaving here skips the end-tag branch, so a ControlId or layout
                            // already read for this element is dropped.
                            return;
                    }
                }
                else if (XmlNodeType.EndElement == reader.NodeType
                    && TAG_DOMAINGRIDUSERCONTROL == reader.Name)
                {
                    // Example: ControlId "id1" and DomainGridLayout "xml1.xml" add the pair id1 →
                    // xml1.xml. If either value is empty, nothing is added. A control id already
                    // in the dictionary makes Dictionary.Add throw ArgumentException, which the
                    // XmlException handler does not catch.
                    if (controlId.Length > 0 && xmlFile.Length > 0)
                    {
                        settingsEntry.DomainGridUserControl.Add(controlId, xmlFile);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// If the text has at least two characters and starts with a double quote, the first and
        /// last characters are dropped, whatever the last one is. Example: "\"abc\"" becomes "abc"
        /// and "\"ab" becomes "a". Shorter text and text without a leading quote are returned
        /// unchanged.
        /// </summary>
        private string RemoveQuotes(string text)
        {
            if (text.Length >= 2)
            {
                if (text[0] == '\"')
                {
                    string result = text.Substring(1);
                    result = result.Remove(result.Length - 1);
                    return result;
                }
            }
            return text;
        }
    }
}
