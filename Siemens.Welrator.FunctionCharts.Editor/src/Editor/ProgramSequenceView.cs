/*
 * Defines the program sequence view on top of SequenceView. It supplies the caption, the grid
 * layout file, a tree that starts collapsed and a help identifier, and it blocks copy, cut, paste
 * and delete for some selected objects.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// This class implements the Sequence view based on the SequenceView base class.
    /// </summary>
    sealed internal class ProgramSequenceView : SequenceView
    {
        public ProgramSequenceView()
            : base()
        {
        }

        protected override MultiLanguageString PaletteCaption
        {
            get
            {
                // The caption joins the heading resource, a resource looked up by the name that
                // TabControlBase derives from the payload object, and two trailing spaces.
                return new MultiLanguageString("HeadingPannelProgramSequence",
                    typeof(SequenceView)) + new MultiLanguageString(TabControlBase.GetResourceName(this.PayloadObject))
                        + new MultiLanguageString("  ") ; 
            }
        }

        protected override string GridXmlFile
        {
            get { return "Welrator-FunctionCharts-ProgramSequence-Grid.xml"; }
        }

        protected override bool ExpandTreeStartValue
        {
            get
            {
                // The tree starts collapsed.
                return false;
            }
        }

        /// <summary>
        /// Returns true, disabling the command, when it is one of the listed copy, cut, paste or
        /// delete commands and any selected item maps to a domain object of one of the three
        /// checked types; a null command, any other command or a selection with no match leaves it
        /// enabled.
        /// </summary>
        protected override bool DisableCommonCommand(ICommand command)
        {
            if (command != null)
            {
                string commandID = command.CommandID;
                if (commandID == "Common.Copy" || commandID == "Common.Cut" || commandID == "Common.Paste" ||
                    commandID == "Common.Delete" || commandID == "Application.Delete")
                {
                    for (int i = 0; i < this.SelectionProvider.Count; i++)
                    {
                        IDomainObject domainObject = Tools.MapToDomainObject(this.SelectionProvider[i]);
                        if (domainObject != null)
                        {
                            // Is Program, DB and UDT
                            if (domainObject.GetObjectType().IsTypeOf(1) || domainObject.GetObjectType().IsTypeOf(26) || domainObject.GetObjectType().IsTypeOf(27))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Return the help info for "Programs Sequence view".
        /// </summary>
        /// <returns></returns>
        protected override string GetHelpInfo() 
        {
            return "oh-hlp:CfcFCP/5005";
        }
    }
}
