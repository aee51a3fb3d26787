/*
 * Gives a ruleset browsable clipboard and drag-and-drop behaviour. Copy, cut and drag start put
 * the ruleset's storage object, found by ruleset id through the session's working context, into
 * the independent formatter. The paste check enables paste only for writable rulesets or
 * styleguide folders, and it records how many rulesets are on the clipboard in m_PasteCounter.
 * Executing the paste either pastes rules, when an empty row is selected, or pastes rulesets into
 * the target's parent, gated by that counter. So DoPasteUpdateUI must run before DoPasteExecute,
 * and both share state on the instance. Dragging over a ruleset is always refused.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
    using System;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Common.Resources;
    using Siemens.Welrator.Testsuite.Styleguide.BL;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;
    using Automation.CommonServices;
    using Automation.CommonServices.ClipboardService;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using Base.UIL.Component.Browsable;
    #region Portable Class
    internal class RulesetClipboardSupport :
        IClipboardSource,
        IClipboardTarget,
        IClipboardFormattable
    {
        /// <summary>
        /// Taken from the ruleset browsable's services at construction. Its Id keys both the
        /// storage lookup and the CORef attribute.
        /// </summary>
        private readonly IRulesetDO m_RulesetDO;
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// The browsable this support was created for, kept as given.
        /// </summary>
        internal IBrowsable RulesetBrowsable { get; }
        internal RulesetClipboardSupport(IBrowsable ruleset, ISessionInformation session)
        {
            if (ruleset == null)
            {
                throw new ArgumentNullException(nameof(ruleset));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            RulesetBrowsable = ruleset;
            m_RulesetDO = ruleset.GetService<IRulesetDO>();
            m_Session = session;
        }
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            var independentFormatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            // If the session has no working context provider or no working context, storageObject
            // is null and null is passed to Add.
            var storageObject = m_Session.WorkingContextProvider?.WorkingContext?.DlcResolver.Get<IStorageObjectProvider>();

            // The "as" cast also yields null when the storage object is not IClipboardFormattable.
            independentFormatter.Add(storageObject?.GetStorageObject(m_RulesetDO.Id) as IClipboardFormattable, ClipboardObjectRoles.NONE); //Storageobject
        }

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
            ProvideClipboardData(formatterCache);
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

            foreach (IBrowsable item in command.CommandObjects)
            {

                string typeName = item.GetBrowsableType().TypeName;
                bool isReadonly = false;
                // Read-only state is checked only for rulesets. Styleguide folders pass on their
                // type alone.
                if (typeName == "Styleguide.Browsable.Ruleset")
                {
                    isReadonly = item.GetService<IRulesetDO>().IsReadOnly;
                }

                // Example: a selection of one writable ruleset and one styleguide folder
                // continues, while a read-only ruleset or a rule disables paste at once.
                if ((typeName != "Styleguide.Browsable.Ruleset" && typeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder") || isReadonly)
                {
                    updateUi.Enabled = false;
                    return;
                }
            }

            // Disabled up front so that the early return for an empty clipboard leaves paste off.
            updateUi.Enabled = false;
            using (var clipboardUtility = Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var formatter = (IIndependentFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

                if (formatter == null)
                {
                    updateUi.Enabled = false;
                    return;
                }

                Constants.CopySourceType copySourceType = Constants.CopySourceType.none;
                var copiedRules = ClipboardUtility.GetRulesetClipboardObjects(clipboardUtility.FormatterCache, ref copySourceType, command.WorkingContext);
                if (copiedRules.Count <= 0)
                {
                    return;
                }
                // Example: three copied rulesets set the counter to 3, and DoPasteExecute compares
                // the clipboard count against it.
                m_PasteCounter = copiedRules.Count;
                updateUi.Enabled = true;
            }
        }
        /// <summary>
        /// The counter and the parent are fields, so they carry over between DoPasteUpdateUI and
        /// successive DoPasteExecute calls.
        /// </summary>
        private int m_PasteCounter = 0;
        private IBrowsable m_ParentBrowsable = null;
        public CommandResult DoPasteExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // CommandObjects is indexed without a count check, so the selection must hold at least
            // one object.
            IBrowsable target = Browsable.RulesetBrowsableUtility.GetRulesetBrowsable((IBrowsable)command.CommandObjects[0]);
            // Selecting an empty row means rules are being pasted into the target ruleset, not
            // rulesets next to it.
            bool isCopiedObjectARule = (command.CommandObjects.Cast<IBrowsable>().ToList<IBrowsable>()).Any(x => x.GetBrowsableType().TypeName == "Styleguide.Browsable.EmptyRow");
            if (target.GetBrowsableType().TypeName == "Styleguide.Browsable.Ruleset")
            {
                // The parent is refreshed only for a ruleset target. Otherwise the value from an
                // earlier call is kept, and it is null before any ruleset target has been seen.
                m_ParentBrowsable = target.GetService<ParentBrowsable>().Parent;
            }

            using (var con = Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                bool success = true;
                if (isCopiedObjectARule)
                {
                    success = ClipboardUtility.RulePaste(con.Formatter, target);
                }
                // ClipboardUtility.RulesetPaste is called multiple times resulting in creation of multiple copies therefore using m_PasteCounter mechanism to 
                // determine the right count.
                else
                {
                    Constants.CopySourceType copySourceType = Constants.CopySourceType.none;
                    var copiedRulesets = ClipboardUtility.GetRulesetClipboardObjects(con.FormatterCache, ref copySourceType, command.WorkingContext);
                    // Trace: with the counter at 2 and two rulesets copied, the first call pastes
                    // and drops the counter to 1. A second call finds 2 ≠ 1, skips the paste and
                    // still returns OK, because success stays true.
                    if (copiedRulesets.Count == m_PasteCounter)
                    {
                        m_PasteCounter--;
                        success = ClipboardUtility.RulesetPaste(con.FormatterCache, m_ParentBrowsable, command.WorkingContext);
                    }
                }
                
                return new CommandResult(success ? CommandReturnCodes.OK : CommandReturnCodes.ERROR);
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
            // Rulesets are never accepted as a drag-over target, whatever is being dragged.
            dragEventArgs.Effect = DragDropEffects.None;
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

            // In the ruleset editor view the drop effect is left untouched.
            if (viewDescription.ViewId == "View.RulesetEditorView")
            {
                return;
            }

            if(dragEventArgs != null)
            {
                // In every other view the drop is refused, provided event arguments are present.
                dragEventArgs.Effect = DragDropEffects.None;
            }
        }

        public string ObjectResolver => "RulesetBrowsableCommonObjectIDResolver";

        public string Type => "Styleguide.Browsable.Ruleset";

        public void Render(XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException(nameof(objectDescription));
            }
            var rulesetDoId = m_RulesetDO.Id;
            // As in the rule variant, an element start tag must already be open on the writer.
            objectDescription.WriteAttributeString("CORef", rulesetDoId);
        }
    }
    #endregion
}
