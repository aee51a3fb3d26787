/*
 * Updates a test case's Author, Comment and Version metadata. ConvertUtility.SetMetaInformation
 * combines the cached MetaInformation with the input. The result is stored as the single attribute
 * "MetaInfo" and, after a successful write, mirrored onto the cached object.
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
	internal class UpdateTestcaseForPropertyInfo : UpdateTestcase
	{
		public UpdateTestcaseForPropertyInfo(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			var metaInfoAttributes = new[]
			{
				"Author",
				"Comment",
				"Version"
			};

			// At least one of the three keys must be present; other keys are ignored. For example
			// {"Author": "x", "Foo": 1} passes, while {"Foo": 1} throws.
			if (!testsuiteInformation.Data.Any(s => metaInfoAttributes.Contains(s.Key)))
				throw new ArgumentException("No Meta information to be updated");
			
			// The cached metadata is the starting point that SetMetaInformation combines with the
			// input.
			var metaInfo = ((SystemTestcaseDA)testcaseDa).MetaInformation;
			var convertUtility = new ConvertUtility();
			string metaInformation = convertUtility.SetMetaInformation(metaInfo, testsuiteInformation);
			return new Dictionary<string, object>() { { "MetaInfo", metaInformation } };
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa, TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			UpdateUtility.UpdateMetaInfo(processedInformation, testcaseDa);
		}
	}
}
