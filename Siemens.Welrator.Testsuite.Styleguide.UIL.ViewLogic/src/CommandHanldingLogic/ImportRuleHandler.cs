/*
 * Runs the "Import" workflow for one ruleset. It checks the arguments, then packs the file name,
 * the ruleset id and an undo description into a single TestsuiteInformation. It runs the workflow
 * against the ruleset's parent platform and returns the workflow's result as a dictionary.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic
{
   using System;
   using System.Collections.Generic;
   using BrowsableMgmt.AppManagement;
   using Welrator.Testsuite.Base.BL.Workflow.Internal;
   using Welrator.Testsuite.Base.UIL.Component.Browsable;
   using Welrator.Testsuite.Common.Entity;
   using Welrator.Testsuite.Common.Entity.Attributes;
   using Welrator.Testsuite.Common.Entity.Internal;
   using Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
   using Welrator.Testsuite.Styleguide.Common;
   using Siemens.Automation.Basics.Browsing;
   using Siemens.Automation.Basics.Extensions;
   using Siemens.Welrator.Testsuite.Common.Entity;
   using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;

   /// <summary>
   /// Import Rule Handler.
   /// </summary>
   internal class ImportRuleHandler
   {
      /// <summary>
      /// Imports the rule data from XML.
      /// </summary>
      /// <param name="parentRuleset">The parent ruleset.</param>
      /// <param name="fileInfo">The file information.</param>
      /// <param name="session">The application session.</param>
      /// <returns>The success and result message from Import operation.</returns>
      /// <exception cref="System.ArgumentNullException">
      /// session
      /// or
      /// parentRuleset
      /// or
      /// fileInfo
      /// </exception>
      internal IDictionary<string, object> ImportRuleDataFromXml(IBrowsable parentRuleset,
         string fileInfo, SessionInformation session)
      {
         #region Parameter Validation
         if (parentRuleset == null)
         {
            throw new ArgumentNullException("parentRuleset");
         }
         // An empty file name is rejected as well as null, and both cases raise
         // ArgumentNullException rather than ArgumentException.
         if (string.IsNullOrEmpty(fileInfo))
         {
            throw new ArgumentNullException("fileInfo");
         }
         if (session == null)
         {
            throw new ArgumentNullException("session");
         }
         #endregion

         IWorkflow workflow = session.WorkflowManager.GetWorkflow("Import");
         // The workflow takes a list of requests, but this import always sends exactly one entry.
         List<TestsuiteInformation> param = new List<TestsuiteInformation> { };
         // The file path travels in Data under the key "FileName", and the id comes from the
         // ruleset's IRulesetDO service. The undo entry points to the "Import_Undo" resource in
         // ExportImportResource's module, with one empty string as its only supported value.
         TestsuiteInformation importInformation = new TestsuiteInformation
         {
            Data = { { "FileName", fileInfo } },
            Id = parentRuleset.GetService<IRulesetDO>().Id,
            UndoDescription = new UndoDescription
            {
               ResourceId = "Import_Undo",
               ResourceAssembly = typeof(ExportImportResource).Assembly.ManifestModule.Name,
               TypeName = typeof(ExportImportResource).FullName,
               SupportedValues = new string[] { string.Empty }
            }
         };
         param.Add(importInformation);

         // The workflow targets the ruleset's parent, taken from its ParentBrowsable service, not
         // the ruleset itself.
         IPlatformWrapper targetPlatform = new PlatformWrapper(parentRuleset.GetService<ParentBrowsable>().Parent);

         IWorkflowResult outResult = workflow.Execute(targetPlatform, param);
         // A null Result comes back as null. A non-null Result that is not a dictionary throws
         // InvalidCastException.
         return (IDictionary<string, object>)outResult.Result;
      }
   }
}
