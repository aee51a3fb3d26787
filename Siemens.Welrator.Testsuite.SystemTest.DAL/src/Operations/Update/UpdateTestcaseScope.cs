/*
 * Updates a test case's scope. The first ScopeData from the input's "Scope" list is formatted by
 * ConvertUtility into an "ExecutionInfo" string, and "Scope" is removed. After a successful write,
 * UpdateUtility builds scope data through storage and sets it on the cached object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update
{
	internal class UpdateTestcaseScope : UpdateTestcase
	{
		public UpdateTestcaseScope(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			if (!testsuiteInformation.Data.ContainsKey("Scope"))
				throw new ArgumentException("Test suite information doesn't have required information");

			// If "Scope" is not a List<object>, or its first element is not ScopeData, scopeData
			// is null and null is passed on to FormScopeInformation.
			var scopeData = (testsuiteInformation.Data["Scope"] as List<Object>)?.FirstOrDefault() as ScopeData;
			var convertUtility = new ConvertUtility();
			string formattedInfo = convertUtility.FormScopeInformation(scopeData);
			// The input dictionary is changed in place. For example {"Scope": [s], "Name": "A"}
			// becomes {"Name": "A", "ExecutionInfo": formatted}, and that same dictionary is
			// returned; the base class copies it for storage.
			testsuiteInformation.Data["ExecutionInfo"] = formattedInfo;
			testsuiteInformation.Data.Remove("Scope");
			return testsuiteInformation.Data;
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa, TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			// Scope objects for the cache are produced from storage-generated scope data, using
			// StorageAccess as set by the current Execute call.
			UpdateUtility.UpdateScope(StorageAccess, processedInformation, ParentObject, testcaseDa);
		}
	}
}
