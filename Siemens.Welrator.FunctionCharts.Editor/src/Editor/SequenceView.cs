/*
 * Base class for grid editors of sequences. It supplies the editor caption and the texts for the
 * expand-tree command. It decides which commands the view claims and how their menu state is
 * shown, and it asks for a delayed focus when the view becomes visible. Subclasses can override
 * DisableCommonCommand to mark commands. A marked command is claimed by IsResponsible and then
 * shown disabled, hidden and unchecked by UpdateCommandUI. HideSomeGridColumns reads the feature
 * flags of the current payload's target and hides the grid columns for features the target lacks.
 */
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Command;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Editor
{
    abstract class SequenceView : GridViewBase
    {
        protected override MultiLanguageString EditorCaption
        {
            get
            {
                // A new caption object is built on every read of the property.
                return new MultiLanguageString("StarterOpenProgramsEditor", typeof(SequenceView));
            }
        }

        public SequenceView()
            : base(true)
        {
        }

        /// <summary>
        /// Provides the descriptions for the expand tree command
        /// </summary>
        protected override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three out values are set to null first. The expand-tree command gets local
            // texts, and every other command takes its texts from the base class.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            string commandId = command.CommandID;
            if (commandId == "FunctionCharts.ExpandTree")
            {
                simpleDescription = new MultiLanguageString("MenuExpandTree", typeof(SequenceView));
                detailedDescription = new MultiLanguageString("MenuExpandTreeDetailed", typeof(SequenceView));
                tooltipText = new MultiLanguageString("TooltipExpandTree", typeof(SequenceView));
            }
            else
                base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        protected override bool IsResponsible(ICommand command)
        {
            // Runs before the switch, so a command that a subclass disables is claimed even if it
            // is one of the command IDs handled below.
            if (DisableCommonCommand(command))
                return true;

            switch (command.CommandID)
            {
                // These two commands are claimed no matter what the base class would decide.
                case "LoadService.Download":
                case "OnlineService.Dummy":
                    return true;
                // done locally
                case "FunctionCharts.SetAll":
                case "FunctionCharts.ResetAll":
                    return false;
                default:
                    if (base.IsResponsible(command))
                        return true;
                    break;
            }

            return false;
        }

        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            if (DisableCommonCommand(command))
            {
                updateUI.Enabled = false;
                updateUI.Visible = false;
                updateUI.Checked = false;
                return true;
            }
            return base.UpdateCommandUI(command, updateUI);
        }

        protected virtual bool DisableCommonCommand(ICommand command)
        {
            // By default no command is disabled.
            return false;
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            if (Visible)
            {
                // Focus is requested only when the view turns visible, not when it is hidden.
                startDelayedFocusTimer(150); // delay time is milliseconds
            }
        }

        protected override void HideSomeGridColumns()
        {
            // With no grid, nothing is hidden and the broker is never loaded.
            if (null != DomainGrid)
            {
                ITargetBroker broker = ((IDlc)this).WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.TargetBroker") as ITargetBroker;
                ITargetMeta targetMeta = broker.GetTargetMeta(PayloadObject);
                TargetFeatures features = targetMeta.Features;

                // Each check masks one flag, and any missing feature hides its columns. Example:
                // if only MULTITASK_SUPPORT is set, AdditionalTasks stays visible, while
                // OptimizeChartEnable, EnableChart, ReductionRatio and PhaseOffset are hidden.
                if( ( features & TargetFeatures.MULTITASK_SUPPORT ) == TargetFeatures.NONE )
                {
                    DomainGrid.HideColumn("AdditionalTasks");
                }

                if( ( features & TargetFeatures.OPTIMIZED_SUPPORT) == TargetFeatures.NONE )
                {
                    DomainGrid.HideColumn("OptimizeChartEnable");
                }

                if( ( features & TargetFeatures.COMPILE_ONLY) == TargetFeatures.NONE )
                {
                    DomainGrid.HideColumn("EnableChart");
                }

                if( ( features & TargetFeatures.RATIO_OFFSET ) == TargetFeatures.NONE )
                {
                    DomainGrid.HideColumn("ReductionRatio");
                    DomainGrid.HideColumn("PhaseOffset");
                }
            }
        }
    }
}
