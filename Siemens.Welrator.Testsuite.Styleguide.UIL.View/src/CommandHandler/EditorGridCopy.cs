/*
 * Handles "Common.Copy" for rows of a ruleset grid. OnUpdateCommandUi caches the ruleset
 * browsable, its grid and the grid's standard copy handler in fields. It resolves them again only
 * when a selected object belongs to a different ruleset, compared by domain object Id, or when the
 * cached grid has no body. OnExecute uses the cached copy handler to fill a clipboard formatter
 * cache and hands the detached cache to the clipboard service, so it relies on an earlier update
 * having set m_CopyHandler. Undo is reported as Implemented, and all three description texts come
 * from one resource string.
 */
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.CopyPaste;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    internal class EditorGridCopy : BaseCommandHandler
    {
        /// <summary>
        /// The grid, copy handler and ruleset browsable form a cache that persists across calls, so
        /// that switching to another object of the same ruleset does not repeat the grid lookup.
        /// </summary>
        private IGrid m_GridControl;
        private IBrowsableGridStandardCopyHandler m_CopyHandler;
        private IBrowsable m_RulesetBrowsable;

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A null, empty or whitespace-only command ID throws instead of returning false.
            if (string.IsNullOrEmpty(command.CommandID?.Trim()))
            {
                throw new ArgumentException(nameof(command.CommandID));
            }

            return "Common.Copy" == command.CommandID;
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (string.IsNullOrEmpty(command.CommandID?.Trim()))
            {
                throw new ArgumentException(nameof(command.CommandID));
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            // Other command IDs return false without changing updateUi.
            if (!OnIsResponsible(command))
            {
                return false;
            }

            foreach (object obj in command.CommandObjects)
            {
                IBrowsable browsable = RulesetBrowsableUtility.GetRulesetBrowsable((IBrowsable)obj);
                // An object is skipped when the cached grid has a body and the object's ruleset
                // has the same domain Id as the cached one. For example, two rows of one ruleset
                // trigger at most one lookup; with rows from two rulesets, the last differing
                // ruleset wins.
                if (((IGridStructure)m_GridControl)?.Body != null && m_RulesetBrowsable != null && m_RulesetBrowsable.GetService<IDomainObject>().Id == browsable.GetService<IDomainObject>().Id)
                {
                    continue;
                }

                // The cache is overwritten before the grid is resolved, so the browsable field is
                // updated even if the lookup below throws.
                m_RulesetBrowsable = browsable;
                BrowsableGridUtility.GetGridControl(browsable, StyleguideManager.GetSessionInstance(command.WorkingContext), out IViewFrame viewFrame);
                m_GridControl = (IGrid)((Palette)viewFrame.View.Control).ChildContainer;
                m_CopyHandler = m_GridControl.GetService<IBrowsableGridStandardCopyHandler>();
            }

            // When there is no handler, or the handler reports nothing to copy, the method returns
            // true without setting Enabled, so updateUi keeps whatever value it already had.
            if (m_CopyHandler == null || !m_CopyHandler.CanCopy())
            {
                return true;
            }

            return updateUi.Enabled = true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            // The formatter cache is created for a copy operation. The handler fills it, and
            // Detach passes its contents to SetClipboardData.
            IFormatterCache formatterCache = command.WorkingContext.DlcResolver.Get<IClipboardService>().CreateFormatterCache(Operation.Copy);
            // Uses the handler cached by OnUpdateCommandUi; it is not resolved again here.
            m_CopyHandler.ProvideCopyData(formatterCache);
            command.WorkingContext.DlcResolver.Get<IClipboardService>().SetClipboardData(formatterCache.Detach());
            return new CommandResult(CommandReturnCodes.OK);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Undo behavior is reported as Implemented for every command, regardless of its
            // content.
            return TargetUndoBehavior.Implemented;
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.Arguments.Count < 0)
            {
                throw new ArgumentException("Invalid command arguments.");
            }

            string copyRule = Resources.Undo_CopyRule;
            // The chained assignment gives the simple description, detailed description and
            // tooltip the same copy-rule text.
            detailedDescription = (tooltipText = (simpleDescription = (MultiLanguageString)copyRule));
        }
    }
}
