/*
 * Resolves the editor logic for a testcase and compiles its selected scope first. A cached logic
 * from the working context's session is reused, and a new one is built through a fresh ViewControl
 * when none is cached. On both paths CompileScopedPlc runs before the logic is returned. It skips
 * compiling when there is no selected scope or when a target for it is online. Cloning returns
 * this same instance, so every clone shares it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor
{
    internal class LogicResolverSupport : BaseDlc, ILogicResolver
    {
        #region Constrants

        /// <summary>
        /// Passed as the "CompileGroups" parameter of the compile command.
        /// </summary>
        private const string CompileComponents = "SW";
        /// <summary>
        /// Passed as the "AdditionalCompileInfo" parameter of the compile command.
        /// </summary>
        private const string CompileBuildInformation = "DELTA";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicResolverSupport"/> class.
        /// </summary>
        public LogicResolverSupport()
            : base()
        {
        }

        /// <summary>
        /// Returns this instance as the clone.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>Full type name</returns>
        protected override string GetClassName()
        {
            // Uses the runtime type, so a subclass reports its own full name.
            return this.GetType().FullName;
        }

        /// <summary>
        /// Gets the editor logic of the testcase.
        /// </summary>
        /// <param name="browsable">The testcase.</param>
        /// <returns>Editor logic.</returns>
        public IPLLogic GetLogicResolverInstances(IBrowsable browsable, IFeedbackContext testResultfeedbackContext, ITargetDataProvider targetDataProvider)
        {
            if (targetDataProvider == null)
                throw new ArgumentNullException("Target configuration not available");

            string testcaseId = browsable.GetService<IDomainObject>().Id;

            // The session is looked up by the browsable's working context; its LogicInstances map
            // is keyed by domain object Id.
            var sessionInformation = ApplicationTestManager.GetSessionInstance(browsable.GetService<IWorkingContext>());
            
            if (sessionInformation.LogicInstances.ContainsKey(testcaseId) == true)
            {
                // The cast assumes every cached entry is an ApplicationTestLogic; any other type
                // throws InvalidCastException here.
                var editorLogic = (ApplicationTestLogic)sessionInformation.LogicInstances[testcaseId];

                CompileScopedPlc(editorLogic, targetDataProvider.GetUIDataProvider());
                // Re-validates the whole text of the logical root, so a reused logic reflects the
                // compile that just ran.
                editorLogic.PerformValidation(editorLogic.LogicalRoot.DeepText);


                return editorLogic;
            }


            // Same setup order as in TextualEditorView: Attach, then PostAttach, then CreateLogic.
            // TestLogic is only available after CreateLogic.
            ViewControl viewControl = new ViewControl(browsable, targetDataProvider);
            viewControl.Attach(browsable.GetService<IWorkingContext>());
            viewControl.PostAttach();
            viewControl.CreateLogic();

            // Compiles before the editor content is initialized, so initialization sees the
            // compiled scope.
            CompileScopedPlc(viewControl.TestLogic, targetDataProvider.GetUIDataProvider());
            viewControl.InitializeEditorContent(PublishContext.None, null, false, testResultfeedbackContext);

            return viewControl.TestLogic;
        }

        /// <summary>
        /// Compiles the selected scope of the logic unless a target is online.
        /// </summary>
        private void CompileScopedPlc(ApplicationTestLogic logicInstance, ITargetUiDataProvider uiDataProvider)
        {
            // Checked before the scope so that a missing provider throws even when there is
            // nothing to compile.
            if (uiDataProvider == null)
            {
                throw new ArgumentNullException("uiDataProvider");
            }

            IBrowsable scope = logicInstance.SelectedScope;

            // A logic with no selected scope is returned uncompiled, without any error.
            if (scope == null)
            {
                return;
            }

            // IsAnyTargetOnline takes a collection, so the single scope is wrapped in a one-item
            // list.
            var scopeToCompile = new List<IBrowsable>() { scope };

            // Compilation should not be triggered if controller is online.
            if (uiDataProvider.IsAnyTargetOnline(scopeToCompile))
            {
                return;
            }

            // Resolves the command processor through the working context this instance is attached
            // to.
            var cp = base.WorkingContext.DlcResolver.Get<ICommandProcessor>();
            // The scope is the only command argument; the two named parameters carry the constants
            // defined above.
            ICommand cmd = cp.CreateCommand("OnlineService.Compile",
                    new ArrayList() { scope },
                    new NameObjectCollection()
                    {
                           {"CompileGroups", CompileComponents},
                           {"AdditionalCompileInfo", CompileBuildInformation}
                    });

            cp.Execute(cmd);
        }
    }
}
