/*
 * Gives a single rule browsable clipboard and drag-and-drop behaviour. Copy, cut and drag start
 * all write this object into the independent formatter, and Render describes it there as a CORef
 * attribute holding the rule id. Paste is offered only when every selected object is a rule or an
 * empty row and the clipboard holds rule objects that are still alive. Executing the paste finds
 * the ruleset browsable of the first selected object and hands it to RulePaste together with the
 * destination formatter.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    using System;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.CommonServices;
    using Automation.CommonServices.ClipboardService;
    using Siemens.Welrator.Testsuite.Common.Resources;
    using Siemens.Welrator.Testsuite.Styleguide.BL;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using System.Windows.Forms;
    using System.Xml;
    #region Portable Class
    internal class RuleClipboardSupport :
        IClipboardSource,
        IClipboardTarget,
        IClipboardFormattable
    {
        /// <summary>
        /// The rule whose id Render writes. It is set once in the constructor and is never null.
        /// </summary>
        private readonly IRuleDO m_RuleDo;
        internal RuleClipboardSupport(IRuleDO ruleDO)
        {
            m_RuleDo = ruleDO ?? throw new ArgumentNullException(nameof(ruleDO));
        }
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            // The writable formatter is cast directly, so a formatter of any other type throws
            // InvalidCastException instead of yielding null.
            var writableFormatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            writableFormatter.Add(this, ClipboardObjectRoles.NONE);
        }
        /// <summary>
        /// Only copying is advertised, and cutting is reported as unavailable.
        /// </summary>
        public bool CanCut => false;

        public bool CanCopy => true;

        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            ProvideClipboardData(formatterCache);
        }

        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            ProvideClipboardData(formatterCache);
        }

        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            // All effects are allowed, and the rule is written to the formatter cache first.
            ProvideClipboardData(formatterCache);
            // Dragging offers every effect, and the drop target decides which one applies.
            return DragDropEffects.All;
        }

        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {

            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // A single selected object of another type disables paste. An empty selection skips
            // the loop and goes on to the clipboard check.
            foreach (IBrowsable item in command.CommandObjects)
            {

                string typeName = item.GetBrowsableType().TypeName;
                if (typeName != "Styleguide.Browsable.Rule" && typeName != "Styleguide.Browsable.EmptyRow")
                {
                    updateUi.Enabled = false;
                    return;
                }
            }

            using (var clipboardUtility = Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var formatter = (IIndependentFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

                if (formatter == null)
                {
                    updateUi.Enabled = false;
                    return;
                }

                var copiedItems = ClipboardUtility.GetRuleClipboardObjects(formatter);
                // The alive check runs only when at least one rule object is on the clipboard,
                // because && stops at the first false operand.
                updateUi.Enabled = copiedItems.Count > 0 && ClipboardUtility.CheckCopiedRuleIsAlive(copiedItems, command.WorkingContext);

            }
        }
        public CommandResult DoPasteExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // An empty selection returns ERROR before CommandObjects[0] is read below.
            if (command.CommandObjects.Count == 0)
            {
                return new CommandResult(CommandReturnCodes.ERROR);
            }

            // The paste target is the ruleset that owns the first selected object, so pasting onto
            // a rule or an empty row places the copies in that ruleset.
            IBrowsable target = Browsable.RulesetBrowsableUtility.GetRulesetBrowsable((IBrowsable)command.CommandObjects[0]);
            using (var con = Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var success = ClipboardUtility.RulePaste(con.Formatter, target) ? CommandReturnCodes.OK : CommandReturnCodes.ERROR;
                return new CommandResult(success);
            }
        }

        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (dragEventArgs == null)
            {
                throw new ArgumentNullException(nameof(dragEventArgs));
            }
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            // Here the destination site is built from the drag's formatter cache, not from a
            // working context as in paste.
            using (var clipboardUtility = Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
                var copiedRules = ClipboardUtility.GetRuleClipboardObjects(clipboardUtility.Formatter);
                if (copiedRules.Count > 0)
                {
                    // When no rule objects are being dragged, the effect is left as it was.
                    dragEventArgs.Effect = DragDropEffects.All;
                }
            }

        }

        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            if (viewDescription == null)
            {
                throw new ArgumentNullException(nameof(viewDescription));
            }
            using (Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
            }
        }
        /// <summary>
        /// Resolver name written with the object, so the object can later be turned back from its
        /// CORef.
        /// </summary>
        public string ObjectResolver => "RuleBrowsableCommonObjectIDResolver";

        public string Type => "Styleguide.Browsable.Rule";

        public void Render(XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException(nameof(objectDescription));
            }
            var ruleDoId = m_RuleDo.Id;
            // XmlWriter accepts WriteAttributeString only while a start tag is open, so the caller
            // must already have opened the element.
            objectDescription.WriteAttributeString("CORef",ruleDoId);
        }
    }
    #endregion
}
