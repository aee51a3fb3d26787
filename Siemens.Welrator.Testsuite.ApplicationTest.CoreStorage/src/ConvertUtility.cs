using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Model;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage
{
	/// <summary>
	/// This is utility class which converts ICoreObject to storage data
	/// </summary>
	internal class ConvertUtility
	{
		/// <summary>
		/// Converts in input order, one record per test case, so the result matches the input in
		/// count and order.
		/// </summary>
		internal static List<Base.CoreStorage.Data.Internal.IStorageData> ConvertCoreObjectToStorageData(List<ICoreObject> testcaseObjectCollection)
		{
			if (testcaseObjectCollection == null)
			{
				throw new ArgumentNullException("testcaseObjectCollection");
			}

			// Checked before converting anything, so a null entry fails the whole call without
			// partial work.
			if( testcaseObjectCollection.Any(x => x == null))
			{
				throw new ArgumentException("Collection contains NULL value(s)");
			}
			var testcaseList = new List<Base.CoreStorage.Data.Internal.IStorageData>();
            foreach (var testcaseObject in testcaseObjectCollection)
            {
                testcaseList.Add(ConvertCoreObjectToStorageData(testcaseObject));
            }
            return testcaseList;
        }

		/// <summary>
		/// Converts ICoreObject to StorageData
		/// </summary>
		/// <param name="testcaseObject">ICoreObject of type Testcase</param>
		/// <returns>StorageData for Testcase</returns>
		internal static Base.CoreStorage.Data.Internal.IStorageData ConvertCoreObjectToStorageData(ICoreObject testcaseObject)
	    {
	        if (testcaseObject == null)
	        {
				throw new ArgumentNullException("testcaseObject");
			}

            ICoreAttributes coreAttributes = (ICoreAttributes)testcaseObject.GetAttributeSet(typeof(ICoreAttributes));

            IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)testcaseObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

            // Each execution scope linked to the test case becomes a scope record that also
            // carries the test case id.
            var subNodes = testcaseObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation)
                    .Cast<ICoreObject>()
                    .Select(splCoreObject => new ScopeStorageData(splCoreObject.Id.ToString(), splCoreObject.GetName(), splCoreObject, testcaseObject.Id.ToString()))
                    .Cast<IBaseScopeStorageData>()
                    .ToList();

            // The parent's id is stored in the record, so the test case must have a parent.
            ICoreObject coreObject = testcaseObject.GetParent();

            // The three expando attributes are stored in string form, under the same names they
            // are read by.
            return new StorageData(testcaseObject.Id.ToString(), coreObject.Id.ToString(), coreAttributes.Name,
                                   new Dictionary<string, object>
                                       {
                                           {"Subtype", coreAttributes.Subtype},
                                           {"TestcaseData", genericAttributeSet.GetAttribute("TestcaseData").ToString()},
                                           {"MetaInfo", genericAttributeSet.GetAttribute("MetaInfo").ToString()},
                                           {"ApplicationInternalInfo", genericAttributeSet.GetAttribute("ApplicationInternalInfo").ToString()},
                                       }, subNodes, testcaseObject.IsReadOnly);
        }
	}
}
