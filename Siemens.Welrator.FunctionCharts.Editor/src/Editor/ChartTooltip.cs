/*
 * Builds the two tooltip texts for a chart object from a list of tooltip parts: a single-line
 * default text and a cascaded text. AddLines reads each part's value from the object's property
 * container, or takes the given path. Parts before the first NewLine entry go into the default
 * text and later parts into a cascade list, which is then joined. When the cascade starts with an
 * oh-hlp: reference, it is rewritten and resolved through the parent view's TipInfoProvider, which
 * also fills ImageStreams. The CascadedText setter applies the same resolution to text assigned
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class ChartTooltip : IESPTooltip
    {
        private string m_Text;
        private string m_Cascade;
        private Dictionary<string, Stream> m_Images;
        private EsEditorView m_Parent;

        public string TooltipText 
        { 
            get { return m_Text; }
            set { m_Text = value; }
        }
        public string CascadedText
        {
            get { return m_Cascade; }
            set 
            { 
                m_Cascade = value;
                // Only text containing oh-hlp: is resolved; any other text is stored unchanged.
                if (m_Cascade.Contains("oh-hlp:"))
                {
                    string retVal = m_Cascade;
                    int pos = retVal.IndexOf("oh-hlp:");
                    // Replaces the first '/' after each oh-hlp: marker with '@', then searches for
                    // the next marker from that spot; for example "oh-hlp:a/b/c" becomes
                    // "oh-hlp:a@b/c", because only one slash per marker changes.
                    while (pos >= 0)
                    {
                        pos = retVal.IndexOf('/', pos);
                        if (pos < 0)
                        {
                            break;
                        }
                        retVal = retVal.Substring(0, pos) + "@" + retVal.Substring(pos + 1);
                        pos = retVal.IndexOf("oh-hlp:", pos);
                    }
                    HelpTopicReference helpTopicRef = new HelpTopicReference(HelpReferenceType.Uri, retVal);
                    // Resolution overwrites both m_Cascade and m_Images. It relies on m_Parent,
                    // which the constructor sets.
                    m_Parent.TipInfoProvider.ResolveHelpReference(helpTopicRef, null, out retVal, out m_Images);
                    m_Cascade = retVal;
                }
            }
        }

        public System.Collections.Generic.Dictionary<string, System.IO.Stream> ImageStreams
        {
            get { return m_Images; }
            set { m_Images = value; }
        }

        public ChartTooltip(EsEditorView parent)
        {
            m_Parent = parent;
        }

        public void AddLines(List<TooltipAdapterData> parts, IELObject obj, string path)
        {
            // sepDefault is empty before the first default part and " - " afterwards, so parts A
            // and B give "A - B".
            string sepDefault = "";
            string sepCascade = " - ";
            // newDefaultLine turns false at the first NewLine part and stays false through the
            // loop, so every part after that point goes to the cascade list.
            bool newDefaultLine = true;

            ELObject elObj = obj as ELObject;

            //Two tooltips are possible at any object: the default one and a cascaded one
            m_Text = "";
            m_Cascade = "";

            
            // obj must be an ELObject; its property container supplies the value for every
            // attribute other than Path and NewLine.
            IPropertyContainer container = elObj.PropertyContainer;
            List<String> cascadeStrings = new List<string>();


            foreach (TooltipAdapterData item in parts)
            {
                if (item.Attribute == "NewLine")
                {
                    newDefaultLine = false;
                    if (cascadeStrings.Count > 0)
                    {
                        // A NewLine that follows at least one cascade part adds an "x" marker,
                        // which later becomes a line break; NewLine entries before any cascade
                        // part add nothing.
                        cascadeStrings.Add("x");
                    }
                    continue;
                }

                String append = "";

                switch (item.Attribute)
                {
                    case "Path":
                        {
                            append = path;
                        }
                        break;
                    default:
                        {
                            // An unknown attribute or a null value leaves append empty, and empty
                            // parts are skipped below.
                            IPropertyAdapter adapter = container[item.Attribute];
                            if (adapter != null && adapter.PropertyValue != null)
                            {
                                // Uses the property's TypeConverter when it can produce a string,
                                // otherwise falls back to ToString on the value.
                                if (adapter.TypeConverter.CanConvertTo(typeof(string)) == true)
                                {
                                    append = adapter.TypeConverter.ConvertToString(adapter.PropertyValue);
                                }
                                else
                                {
                                    append = adapter.PropertyValue.ToString();
                                }
                            }
                        }
                        break;
                }

                //Now handle the text string
                if (append.Length > 0)
                {
                    if (newDefaultLine == true)
                    {
                        // The default text stays on one line: each CRLF becomes two spaces.
                        append = append.Replace("\r\n", "  ");
                        m_Text += sepDefault;
                        m_Text += append;
                        sepDefault = sepCascade;
                    }
                    else
                    {
                        // Cascade parts keep their line breaks, reduced to a bare CR.
                        append = append.Replace("\r\n", "\r");
                        cascadeStrings.Add(append);
                    }
                }
            }
            if (cascadeStrings.Count > 0 )
            {
                int ic;
                m_Cascade = cascadeStrings[0];
                for (ic = 1; ic < cascadeStrings.Count; ic++)
                {
                    m_Cascade += sepCascade + cascadeStrings[ic];
                }
                String cascade = "";

                //If the first string contains the "oh-hlp" key word, we concat all the strings with "+" as separator 
                //and we resolve this URI using HelpTopicReference class. This is used for the instruction list.
                if (cascadeStrings[0].Contains("oh-hlp:"))
                {
                    // With oh-hlp: in the first part, all cascade entries are joined with "+"; for
                    // example ["oh-hlp:a/b", "c"] gives "oh-hlp:a/b+c", which the slash rewrite
                    // below turns into "oh-hlp:a@b+c".
                    sepDefault = "";
                    foreach (string item in cascadeStrings)
                    {
                        cascade += sepDefault;
                        cascade += item;
                        sepDefault = "+";
                    }

                    int pos = cascade.IndexOf("oh-hlp:");
                    while (pos >= 0)
                    {
                        pos = cascade.IndexOf('/', pos);
                        if (pos < 0)
                        {
                            break;
                        }
                        cascade = cascade.Substring(0, pos) + "@" + cascade.Substring(pos + 1);
                        pos = cascade.IndexOf("oh-hlp:", pos);
                    }
                    HelpTopicReference helpTopicRef = new HelpTopicReference(HelpReferenceType.Uri, cascade);
                    m_Parent.TipInfoProvider.ResolveHelpReference(helpTopicRef, null, out cascade, out m_Images);
                    m_Cascade = cascade;
                }
                else
                {
                    // Do not show trailing "x" separators.
                    newDefaultLine = true;
                    // The first entry is always a real part, because markers are only added
                    // after a real part, so it is never removed.
                    while (cascadeStrings.Count > 1 && cascadeStrings[cascadeStrings.Count - 1] == "x")
                    {
                        cascadeStrings.RemoveAt(cascadeStrings.Count - 1);
                    }
                    // newDefaultLine now marks the start of a cascade line: each "x" appends CR,
                    // and adjacent real parts are joined with " - ". For example ["A","B","x","C"]
                    // gives "A - B\rC".
                    foreach (string item in cascadeStrings)
                    {
                        if (item == "x" && cascade.Length > 0)
                        {
                            cascade += "\r";
                            newDefaultLine = true;
                        }
                        else
                        {
                            if (newDefaultLine == false)
                            {
                                cascade += sepCascade;
                            }
                            cascade += item;
                            newDefaultLine = false;
                        }
                    }
                    m_Cascade = cascade;
                }
            }
        }

    }
}
