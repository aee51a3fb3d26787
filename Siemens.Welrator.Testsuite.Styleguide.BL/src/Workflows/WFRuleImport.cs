/*
 * Imports rulesets from a file. Execute rejects a null wrapper and a null or empty list, then
 * takes the file name from the information items. It reads the file through
 * FileManager.ReadFromFile. Only when that read succeeds and reports an XML extension does it hand
 * the parsed XElement and the original information list to an XmlImporter built from this
 * workflow's DAL, domain and validation dependencies. In every other case the read's own result is
 * returned.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using VAL = Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.StyleguideOperation;
using TS = Siemens.Welrator.Testsuite;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    internal class WFRuleImport : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        private readonly IDomainObjectManager m_DomainManager;
        private readonly IValidationEngine m_RuleEngine;

        internal WFRuleImport(IDataAccessManager dalManager, IDomainObjectManager doManager, IValidationEngine ruleEngine)
        {
            m_DalManager = dalManager;
            m_DomainManager = doManager;
            m_RuleEngine = ruleEngine;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (platformWrapper is null)
                throw new ArgumentNullException("platformWrapper");
            if (informationList is null)
                throw new ArgumentNullException("informationList");
            if (informationList.Count == 0)
                throw new ArgumentException("Input information list is empty");

            string path = string.Empty;
            var information = new TestsuiteInformation();
            // As in export, the last item carrying FileName sets the path, and items without it
            // leave it untouched.
            foreach (var informationItem in informationList)
            {
                information.Data["Ruleset.DomainObjectID"] = informationItem.Id;
                if (informationItem.Data.ContainsKey("FileName"))
                {
                    path = informationItem.Data["FileName"].ToString();
                }
            }
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty);
            var fileManager = new FileManager();
            object xmlResult = null;
            FileExtension fileExtension;
            workflowResult = fileManager.ReadFromFile(path, out xmlResult, out fileExtension);
            // The null check guards the Status read. A failed read or a non-XML extension returns
            // the reader's result unchanged, and a null result from ReadFromFile is returned as
            // null.
            if (!(workflowResult is null) && workflowResult.Status == Status.Success && fileExtension == FileExtension.Xml)
            {
                var xmlImporter = new XmlImporter(this.m_DalManager, this.m_DomainManager, m_RuleEngine);
                // The as cast yields null if the read produced something other than an XElement,
                // and ImportXML then receives null.
                workflowResult = xmlImporter.ImportXML(xmlResult as System.Xml.Linq.XElement, platformWrapper, informationList);
            }
            return workflowResult;
        }
    }
}
