/*
 * Applies a batch of imported values in one storage write. Any of "CreateCoreFolder", "Name",
 * "TestcaseData", metadata keys and "ExecutionInfo" may be present. Only these keys are carried
 * into the processed data; metadata keys are folded into one "MetaInfo" string and all other keys
 * are dropped. After a successful write, each processed key present is mirrored onto the cached
 * object with the matching UpdateUtility call. "CreateCoreFolder" is sent to storage only and is
 * not mirrored.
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
	internal class UpdateTestcaseWithImportedValues : UpdateTestcase
	{
		public UpdateTestcaseWithImportedValues(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			// No key is required; input without any recognised key gives an empty dictionary,
			// which is still sent to storage.
			var processedData = new Dictionary<string, object>();

			if (testsuiteInformation.Data.ContainsKey("CreateCoreFolder"))
				processedData.Add("CreateCoreFolder", testsuiteInformation.Data["CreateCoreFolder"]);

			if (testsuiteInformation.Data.ContainsKey("Name"))
				processedData.Add("Name", testsuiteInformation.Data["Name"]);

			if (testsuiteInformation.Data.ContainsKey("TestcaseData"))
			{
				// The lookup returns the pair under the same key, so the entry is copied as it was
				// given.
				var testcaseAttribute = UpdateUtility.GetAttributeInformation(testsuiteInformation, "TestcaseData");
				processedData.Add(testcaseAttribute.Key, testcaseAttribute.Value);
			}

			var metaInfoAttributes = new[]
			{
				"Author",
				"Comment",
				"Version"
			};

			// Any one of the three metadata keys is enough to rebuild "MetaInfo".
			if (testsuiteInformation.Data.Any(s => metaInfoAttributes.Contains(s.Key)))
			{
				var convertUtility = new ConvertUtility();
				// Metadata is built on the test case's current metadata, so keys the input leaves
				// out keep their stored values.
				var metaInfo = ((SystemTestcaseDA)testcaseDa).MetaInformation;
				string metaInformation = convertUtility.SetMetaInformation(metaInfo, testsuiteInformation);
				processedData.Add("MetaInfo", metaInformation);
			}

			// "ExecutionInfo" is taken here as an already formatted string, unlike
			// UpdateTestcaseScope, which builds it from "Scope".
			if (testsuiteInformation.Data.ContainsKey("ExecutionInfo"))
			{
				var scopeAttribute = UpdateUtility.GetAttributeInformation(testsuiteInformation, "ExecutionInfo");
				processedData.Add(scopeAttribute.Key, scopeAttribute.Value);
			}

			return processedData;
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa, TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			// Each mirror step depends only on its own key, in the order name, testcase data,
			// metadata, scope.
			if (processedInformation.Data.ContainsKey("Name"))
				UpdateUtility.UpdateTestcaseName(processedInformation, testcaseDa);

			if (processedInformation.Data.ContainsKey("TestcaseData"))
				UpdateUtility.UpdateTestcaseData(processedInformation, testcaseDa);

			if (processedInformation.Data.ContainsKey("MetaInfo"))
				UpdateUtility.UpdateMetaInfo(processedInformation, testcaseDa);

			if (processedInformation.Data.ContainsKey("ExecutionInfo"))
			{
				UpdateUtility.UpdateScope(StorageAccess, processedInformation, ParentObject, testcaseDa);
			}
		}
	}
}
