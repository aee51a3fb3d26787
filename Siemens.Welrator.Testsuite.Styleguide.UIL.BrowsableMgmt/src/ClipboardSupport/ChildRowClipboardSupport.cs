using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    /// <summary>
    /// Defines clipboard support for RuleBrowsable objects. Specifically handles the copy/cut/paste of Rule row into the StyleGuide table.
    /// </summary>
    class ChildRowClipboardSupport : IClipboardFormattable, IClipboardSource, IClipboardTarget
    {
        /// <summary>
        /// Provides the data that is used for a copy, cut or drag action.
        /// </summary>
        /// <param name="formatterCache">The formatter cache where the data should be placed.</param>
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (null == formatterCache)
            {
                throw new System.ArgumentNullException("formatterCache");
            }

            IIndependentFormatter clipFormatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            // Copy, cut and drag all go through here, so each of them places the same entry: this
            // object with the Read role and no extra argument.
            clipFormatter.Add(this, ClipboardObjectRoles.Read, null);
        }

        public bool CanCut
        {
            // Rows can only be copied or dragged, so the cut command is never offered.
            get { return false; }
        }

        public bool CanCopy
        {
            get { return true; }
        }

        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if(null == formatterCache)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);
        }

        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if(null == formatterCache)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);
        }

        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            if (null == formatterCache)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);

            // Dragging offers every effect, matching the effect set in DoDragOver.
            return DragDropEffects.All;
        }

        /// <summary>
        /// The data that is contained in the source formatter must be validated against the data 
        /// in the destination formatter and the <paramref name="updateUi"/> is set accordingly.
        /// The updateUi can be null if there is no representation for the Ui.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The update UI.</param>
        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == updateUi)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Every selected object must be a Rule or EmptyRow browsable; a single object of any
            // other type disables paste. With no selected objects there is no target row, so paste
            // is disabled as well.
            var hasInvalidTarget = !command.CommandObjects.Cast<IBrowsable>().Any() || command.CommandObjects.Cast<IBrowsable>().Select(selectedBrowsable => selectedBrowsable.GetBrowsableType().TypeName).
                Select(browsableTypeName => (browsableTypeName == "Styleguide.Browsable.Rule") || (browsableTypeName == "Styleguide.Browsable.EmptyRow")).
                Any(isValidTarget => !isValidTarget);

            if (hasInvalidTarget)
            {
                updateUi.Enabled = false;
                return;
            }

            // The destination utility is disposed when the block ends, including on the early
            // return.
            using (IClipboardUtility destination = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var sourceFormatter = (IIndependentFormatter)destination.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

                // Without independent-formatter data on the clipboard there is nothing this class
                // can paste, so the command stays disabled.
                if (null == sourceFormatter)
                {
                    updateUi.Enabled = false;
                    return;
                }
                var ruleBrowsableList = ClipboardUtility.GetRuleClipboardObjects(sourceFormatter);
                // Paste is enabled only when the clipboard holds at least one rule and those rules
                // still exist in the working context. The count test runs first, so an empty list
                // never reaches the liveness check.
                updateUi.Enabled = ruleBrowsableList.Count > 0 && ClipboardUtility.CheckCopiedRuleIsAlive(ruleBrowsableList, command.WorkingContext);
            }
        }

        /// <summary>
        /// The data of the source formatter is checked. If it contains rule data, the copied
        /// rules are pasted into the ruleset of the selected row.
        /// </summary>
        public CommandResult DoPasteExecute(ICommand command)
        {
            if(null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == command.WorkingContext)
            {
                throw new ArgumentNullException("WorkingContext");
            }

            if (null == command.CommandObjects)
            {
                throw new ArgumentNullException("CommandObjects");
            }
            // Only the first selected row decides where the rules go: its owning ruleset receives
            // all pasted rules.
            IBrowsable selectedParentRuleBrowsable = (IBrowsable)command.CommandObjects[0];

            var destinationRuleBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(selectedParentRuleBrowsable);

            using( IClipboardUtility destination = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // The boolean result of the paste is mapped to Done or Failed; the destination
                // utility is disposed once the paste returns.
                return new CommandResult(ClipboardUtility.RulePaste(destination.Formatter, destinationRuleBrowsable) ? CommandReturnCodes.Done : CommandReturnCodes.Failed);
            }
        }

        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs,
            IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (null == dragEventArgs)
            {
                throw new ArgumentNullException("dragEventArgs");
            }
            if (null == formatterCache)
            {
                throw new ArgumentNullException("formatterCache");
            }
            using (IClipboardUtility cp = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
                // The effect is set only when rule objects are present; otherwise the effect
                // already on the event arguments is left unchanged.
                if (ClipboardUtility.GetRuleClipboardObjects(cp.Formatter).Count > 0)
                {
                    dragEventArgs.Effect = DragDropEffects.All;
                }
            }       
        }
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs,
            IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (null == formatterCache)
            {
                throw new ArgumentNullException("formatterCache");
            }
            if(null == viewDescription)
            {
                throw new ArgumentNullException("viewDescription");
            }

            using (Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
            }
        }

        public string ObjectResolver
        {
            get { return "RuleBrowsableCommonObjectIDResolver"; }
        }

        public string Type
        {
            // This type name differs from the Rule and EmptyRow type names that are accepted as
            // paste targets.
            get { return "Styleguide.Browsable.RuleProperty"; }
        }

        public void Render(XmlWriter objectDescription)
        {
            if (null == objectDescription)
            {
                throw new ArgumentNullException("objectDescription");
            }
        }
    }
}
