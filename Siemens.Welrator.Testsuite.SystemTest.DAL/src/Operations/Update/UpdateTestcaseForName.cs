/*
 * Renames a cached test case. The input data must contain "Name"; it is copied and stored as
 * given. After a successful write, UpdateUtility.UpdateTestcaseName sets the new name on the
 * cached object.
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
	internal class UpdateTestcaseForName : UpdateTestcase
	{
		public UpdateTestcaseForName(IPlatformWrapper parentObject, string cacheName)
			: base(parentObject, cacheName)
		{
		}
		protected override Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
		{
			if (!testsuiteInformation.Data.ContainsKey("Name"))
				throw new ArgumentException("Test suite information doesn't have required information");

			// All input keys are sent, not only "Name". Copying means the dictionary the base
			// class later assigns to Data is separate from the one the caller passed in.
			return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
		}

		protected override void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa,
			TestsuiteInformation processedInformation)
		{
			if (!operationStatus)
				return;

			UpdateUtility.UpdateTestcaseName(processedInformation, testcaseDa);
		}
	}
}
