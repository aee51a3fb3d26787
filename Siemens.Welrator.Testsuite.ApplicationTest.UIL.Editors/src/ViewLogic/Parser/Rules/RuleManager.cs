/*
 * Rule manager for the test script editor: it creates rule objects by name and sends each edit to
 * the insert, delete, replace or move rule. The choice depends on whether target text and insert
 * text are present and whether a move target is set. Toolbar comment and uncomment requests go
 * through a RuleToolbarCommentHelper that holds this manager.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    internal class RuleManager : PLLRuleManager
    {
        /// <summary>
        /// Helper class member which helps in commenting/ un-commenting lines
        /// </summary>
        private RuleToolbarCommentHelper m_CommentHelper;

        public RuleManager(IPLLogic plLogic)
            : base(plLogic)
        {
            CreateRules();
            m_CommentHelper = new RuleToolbarCommentHelper(this);
        }

        /// <summary>
        /// Unknown names fall back to a plain PLLRulesBase. Every call returns a new instance, so
        /// rules hold no state between calls.
        /// </summary>
        public override PLLRulesBase CreateRule(string rulesType)
        {
            switch (rulesType)
            {
                case "Insert":
                    return new RuleInsert(this);

                case "Delete":
                    return new RuleDelete(this);

                case "RuleInsertWhiteSpace":
                    return new RuleInsertWhiteSpace(this);

                case "RuleCommentHelper":
                    return new RuleCommentHelper(this);
                default:
                    return new PLLRulesBase(this);
            }
        }

        public override void TryEdit(PLLRuleContext rContext)
        {
            if (rContext == null)
                throw new ArgumentNullException("rContext");

            // An empty target with text means insert, and an empty target with no text does
            // nothing. Selecting "abc" and typing "x" with no move target goes to replace.
            if (string.IsNullOrEmpty(rContext.Target?.Text))
            {
                if (string.IsNullOrEmpty(rContext.InsertText))
                    return;

                // The context is stored before each rule runs, because the rules read it back
                // through RuleManager.RuleContext.
                StoreContext(rContext);
                RulesInsert.TryExecuteRule();
            }
            else if (string.IsNullOrEmpty(rContext.InsertText))
            {
                StoreContext(rContext);
                RulesDelete.TryExecuteRule();
            }
            else if (rContext.MoveTarget == null)
            {
                StoreContext(rContext);
                RulesReplace.TryExecuteRule();
            }
            else
            {
                StoreContext(rContext);
                RulesMove.TryExecuteRule();
            }
        }

        internal void TryComment(PLLRuleContext rContext, bool comment)
        {
            if (rContext == null)
                throw new ArgumentNullException("rContext");

            // The target is widened for the comment block before the context is stored, so the
            // helper works on the adjusted target.
            m_CommentHelper.AdjustTargetForCommentingBlock(rContext);

            StoreContext(rContext);

            if (comment)
                m_CommentHelper.CommentLines();
            else
                m_CommentHelper.UnCommentLines();

            // When an immediate reparse is requested, InsertText is set to the target's resulting
            // text.
            if (rContext.ParserCall == ParserCallMode.Immediate)
                rContext.InsertText = rContext.Target.Text;
        }
    }
}
