/*
 * Template for updating cached test cases. Execute first validates the whole input list, then
 * handles each item in turn. For each item it finds the cached SystemTestcaseDA by Id and lets the
 * subclass turn the input into the data to store. It writes that data through
 * IStorageAccess.Update, then lets the subclass copy a successful write onto the cached object.
 * Subclasses supply ProcessTestsuiteInformation and PostUpdateOperation and share the
 * UpdateUtility instance and the StorageAccess set by Execute. The result is true only when every
 * item's storage update returned true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update
{
	internal abstract class UpdateTestcase : IOperation
	{
		#region Fields

		private readonly Cache<ISystemTestcaseDA> m_Cache;

		#endregion Fields

		protected IPlatformWrapper ParentObject { get; }
		/// <summary>
		/// Set on every Execute call so PostUpdateOperation overrides that need storage, such as
		/// scope updates, can reach the current manager.
		/// </summary>
		protected IStorageAccess StorageAccess { get; private set; }

		protected UpdateTestcase(IPlatformWrapper parentObject, string cacheName)
		{
			if (cacheName == null) throw new ArgumentNullException(nameof(cacheName));

			UpdateUtility = new UpdateUtility();
			ParentObject = parentObject ?? throw new ArgumentNullException(nameof(parentObject));
			m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
		}

		public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
		{
			if (informationList == null) throw new ArgumentNullException(nameof(informationList));

			StorageAccess = storageManager ?? throw new ArgumentNullException(nameof(storageManager));
			// Validation covers the whole list before any write, so an invalid list throws
			// ArgumentException and nothing is stored.
			ValidateInputParameters(informationList);
			bool returnResult = true;

			foreach (TestsuiteInformation testsuiteInformation in informationList)
			{

				// The cached entry is cast to the concrete SystemTestcaseDA; an Id that is not in
				// the cache gives null.
				var testcaseDa =
					m_Cache.ContainsItem(testsuiteInformation.Id) ? (SystemTestcaseDA)m_Cache[testsuiteInformation.Id] : null;

				// Returns false at once: items earlier in the list stay written and mirrored, and
				// later items are not processed.
				if (testcaseDa == null)
					return false;

				Dictionary<string, object> processedData = ProcessTestsuiteInformation(testcaseDa, testsuiteInformation);

				// Storage receives a copy of the processed data inside a new TestsuiteInformation
				// that carries the input's CommandId, ParentId, Id and UndoDescription.
				bool singleUpdateResult = storageManager.Update(testcaseDa.Id,
					UpdateUtility.CreateProcessedTestsuiteInformation(
						processedData.ToDictionary(x=> x.Key, y=> y.Value), testsuiteInformation), ParentObject);
				// A failed write does not stop the loop; for results true, false, true the method
				// returns false, but all three items were still attempted.
				returnResult &= singleUpdateResult;
				// The caller's Data is replaced with the processed data before
				// PostUpdateOperation. Overrides therefore read processed keys such as "MetaInfo",
				// and the caller sees them after Execute returns.
				testsuiteInformation.Data = processedData;
				PostUpdateOperation(singleUpdateResult, testcaseDa, testsuiteInformation);
			}
			return returnResult;
		}

		protected UpdateUtility UpdateUtility { get; }
		protected abstract Dictionary<string, object> ProcessTestsuiteInformation(ISystemTestcaseDA testcaseDa,
			TestsuiteInformation testsuiteInformation);
		protected abstract void PostUpdateOperation(bool operationStatus, ISystemTestcaseDA testcaseDa,
			TestsuiteInformation processedInformation);

		#region Private helper methods

		/// <summary>
		/// A non-empty message from ValidationUtility becomes the ArgumentException message
		/// unchanged.
		/// </summary>
		private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
		{
			var validationUtility = new ValidationUtility();
			string validState = validationUtility.ValidateInformationList(informationList, true, false, true);
			if (!string.IsNullOrEmpty(validState))
				throw new ArgumentException(validState);
		}

		#endregion Private helper methods
	}
}
