/*
 * A sequence view for task sequences that supplies its own grid XML and starts with all rows
 * expanded. Its caption is built from a heading resource followed by the payload's target and
 * parent names. It reports paste, delete and rename commands as disabled through
 * DisableCommonCommand.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.ContainerView.Commands;
using Siemens.Welrator.Engineering.Interfaces.AutomationData;

using Siemens.Automation.CommonServices.Printing;
using Siemens.Automation.FrameApplication.Menu;

using System.Windows.Forms;


namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Represents the view-related part of a sequence.
    /// </summary>
    internal sealed class TaskSequenceView : SequenceView
    {
        /// <summary>
        /// Gets the panel's caption as <see cref="MultiLanguageString"/>.
        /// </summary>
        protected override MultiLanguageString PaletteCaption
        {
            get
            {
                // The caption is the heading resource, then GetResourceName's "  target (parent)"
                // text, then two trailing spaces.
                return new MultiLanguageString("HeadingPannelTaskSequence", typeof(SequenceView)) + new MultiLanguageString(TabControlBase.GetResourceName(PayloadObject)) + new MultiLanguageString("  ");
            }
        }

        /// <summary>
        /// Gets the path to the XML file used to initialize the grid.
        /// </summary>
        protected override string GridXmlFile
        {
            get
            {
                return "Welrator-FunctionCharts-TaskSequence-Grid.xml";
            }
        }

        /// <summary>
        /// Specifies original expand-collapse state of the Grids's rows.
        /// </summary>
        protected override bool ExpandTreeStartValue
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true only for Common.Paste, Common.Delete, Application.Delete and
        /// Application.Rename; any other command, or a null command, yields false.
        /// </summary>
        protected override bool DisableCommonCommand(ICommand command)
        {
            if (command != null)
            {
                switch (command.CommandID)
                {
                    case "Common.Paste":
                    case "Common.Delete":
                    case "Application.Delete":
                    case "Application.Rename":
                        return true;

                    default:
                        break;
                }
            }

            return false;
        }

        protected override string GetHelpInfo()
        {
            return @"oh-hlp:CfcFCP/5005";
        }
    }
}
