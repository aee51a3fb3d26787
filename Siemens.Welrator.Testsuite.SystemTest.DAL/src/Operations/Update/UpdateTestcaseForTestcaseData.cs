/*
 * Replaces a test case's TestcaseData. The input must contain "TestcaseData" and is copied and
 * stored as given. After a successful write, UpdateUtility writes that value as a string attribute
 * on the cached object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update
{
	internal class UpdateTestcaseForTestcaseData : UpdateTestcase
	{
		public UpdateTestcaseForTestcaseData(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			if (!testsuiteInformation.Data.ContainsKey("TestcaseData"))
				throw new ArgumentException("Test suite information doesn't have required information");

			// Every input key is sent to storage, not only "TestcaseData".
			return testsuiteInformation.Data.ToDictionary(x=>x.Key, y=> y.Value);
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa, TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			UpdateUtility.UpdateTestcaseData(processedInformation, testcaseDa);
		}
	}
}
