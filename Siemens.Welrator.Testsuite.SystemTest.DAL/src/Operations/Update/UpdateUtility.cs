/*
 * Shared by every UpdateTestcase subclass through the base class's UpdateUtility property.
 * CreateProcessedTestsuiteInformation builds the request that is passed to storage. The Update
 * methods run after a successful write and read a processed key from Data to push onto the cached
 * object. Each of them returns without action if any argument is null. GetAttributeInformation is
 * the common key lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update
{
	/// <summary>
	/// Shared helpers that build the storage request and mirror successful writes onto the cached
	/// SystemTestcaseDA, always with EventContext.WorkflowExecution.
	/// </summary>
	internal class UpdateUtility
	{
		#region Internal methods

		/// <summary>
		/// A null input gives null. Data is the dictionary passed in, without copying; the base
		/// class passes a fresh copy.
		/// </summary>
		internal TestsuiteInformation CreateProcessedTestsuiteInformation(Dictionary<string, object> processedData,
			TestsuiteInformation testsuiteInformation)
		{
			if (testsuiteInformation == null) return null;

			return new TestsuiteInformation
			{
				CommandId = testsuiteInformation.CommandId,
				Data = processedData,
				ParentId = testsuiteInformation.ParentId,
				Id = testsuiteInformation.Id,
				UndoDescription = testsuiteInformation.UndoDescription
			};
		}

		internal void UpdateTestcaseName(TestsuiteInformation processedInformation, ISystemTestcaseDA systemTestcaseDa)
		{
			if (processedInformation == null || systemTestcaseDa == null) return;

			// Direct indexer and cast: "Name" must be present and must be a string.
			var name = (string) processedInformation.Data["Name"];
			((SystemTestcaseDA)systemTestcaseDa).UpdateName(name, EventContext.WorkflowExecution);
		}

		internal void UpdateTestcaseData(TestsuiteInformation processedInformation, ISystemTestcaseDA systemTestcaseDa)
		{
			if (processedInformation == null || systemTestcaseDa == null) return;

			// The value is turned into a string before it is written as an attribute.
			var testcaseDataAttr = GetAttributeInformation(processedInformation, "TestcaseData");
			UpdateAttribute(systemTestcaseDa, testcaseDataAttr.Key, testcaseDataAttr.Value.ToString());
		}

		/// <summary>
		/// Scope objects are rebuilt from the scope storage data that storage generates for the
		/// processed information, and they are converted for processedInformation.Id.
		/// </summary>
		internal void UpdateScope(IStorageAccess storageAccess, TestsuiteInformation processedInformation, IPlatformWrapper parentObject, ISystemTestcaseDA systemTestcaseDa)
		{
			if (storageAccess == null || processedInformation == null || parentObject == null || systemTestcaseDa == null) return;

			List<IBaseScopeStorageData> scopeDataList = storageAccess.GenerateScopeStorageData(processedInformation, parentObject);
			var convertUtility = new ConvertUtility();
			var scopeTaList = convertUtility.ConvertStorageDataToScopeDa(scopeDataList, processedInformation.Id);
			((SystemTestcaseDA)systemTestcaseDa).UpdateScope(scopeTaList, EventContext.WorkflowExecution);
		}

		internal void UpdateMetaInfo(TestsuiteInformation processedInformation, ISystemTestcaseDA systemTestcaseDa)
		{
			if (processedInformation == null || systemTestcaseDa == null) return;
			var metaInfoAttr = GetAttributeInformation(processedInformation, "MetaInfo");
			UpdateAttribute(systemTestcaseDa, metaInfoAttr.Key, metaInfoAttr.Value.ToString());
		}

		/// <summary>
		/// Linear search over Data. A null input or null Data gives a default pair through ??, and
		/// a missing key gives FirstOrDefault's default pair; both have a null Key and a null
		/// Value. For example, Data {"MetaInfo": "m"} with "MetaInfo" returns ("MetaInfo", "m").
		/// </summary>
		internal KeyValuePair<string, object> GetAttributeInformation(TestsuiteInformation testsuiteInformation,
			string attributeName)
		{
			return testsuiteInformation?.Data?.FirstOrDefault(x => x.Key == attributeName) ??
				   new KeyValuePair<string, object>();
		}

		#endregion Internal methods

		#region Private methods
		/// <summary>
		/// Wraps the single name and value in a one-entry dictionary, the form
		/// SystemTestcaseDA.UpdateAttribute takes.
		/// </summary>
		private void UpdateAttribute(ISystemTestcaseDA testcaseDa, string attributeName, string attributeValue)
		{
			((SystemTestcaseDA)testcaseDa).UpdateAttribute(new Dictionary<string, string>() { { attributeName, attributeValue } }, EventContext.WorkflowExecution);
		}
		#endregion Private methods
	}
}
