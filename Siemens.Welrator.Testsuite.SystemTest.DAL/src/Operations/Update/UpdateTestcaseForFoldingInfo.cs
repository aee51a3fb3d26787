/*
 * Updates the folding information kept inside a test case's ApplicationInternalInfo attribute.
 * ProcessTestcaseAttribute.SetFoldingInfo merges the input's "FoldingInformation" value into the
 * cached test case's current ApplicationInternalInfo. Only that merged string is sent to storage,
 * under the key "ApplicationInternalInfo". After a successful write the same string is set as the
 * attribute on the cached object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update
{
	internal class UpdateTestcaseForFoldingInfo : UpdateTestcase
	{
		private ProcessTestcaseAttribute m_ProcessTestcaseAttribute = new ProcessTestcaseAttribute();
		public UpdateTestcaseForFoldingInfo(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			// This exception escapes the base Execute loop, so items processed before this one
			// stay written.
			if (!testsuiteInformation.Data.ContainsKey("FoldingInformation"))
				throw new ArgumentException("Test suite information doesn't have required information");

			var applicationInternalInformation = ((SystemTestcaseDA)testcaseDa).ApplicationInternalInfo;
			// ToString accepts any value type, but a null value here throws
			// NullReferenceException.
			var foldingInformation = testsuiteInformation.Data["FoldingInformation"].ToString();
			return new Dictionary<string, object>() { { "ApplicationInternalInfo", m_ProcessTestcaseAttribute.SetFoldingInfo(applicationInternalInformation, foldingInformation) } };
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa, TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			// The key is read back from Data, which the base class has replaced with the
			// dictionary returned above, so "ApplicationInternalInfo" is present.
			var internalInfoAttr = processedInformation.Data.FirstOrDefault(x => x.Key == "ApplicationInternalInfo");
			((SystemTestcaseDA)testcaseDa).UpdateAttribute(new Dictionary<string, string>() { { internalInfoAttr.Key, internalInfoAttr.Value.ToString() } }, EventContext.WorkflowExecution);
		}
	}
}
