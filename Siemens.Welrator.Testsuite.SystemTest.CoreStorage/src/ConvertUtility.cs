/*
 * Converts test case core objects into storage data records. The list overload checks its input
 * and then hands each object to the single-object overload. That overload reads the object's core
 * attributes and its expando attribute set, and it passes the ExecutionInfo XML to
 * GetScopeStorageData to get scope entries. It then builds a StorageData from the object's id, its
 * parent's id, its name, a dictionary of string properties, those scope entries and its read-only
 * flag.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage
{
    using Base.CoreStorage.Data;
    using Base.CoreStorage.Data.Internal;
    using Testsuite.Common.Resources.Enums;
    using Automation.ObjectFrame;
    using Welrator.Testsuite.Model;
    using SystemTest.Common.Helpers;
    using System.Collections.Generic;
    using System.Linq;

    internal class ConvertUtility
    {
        internal List<IStorageData> ConvertCoreObjectToStorageData(List<ICoreObject> testcaseObjectCollection)
        {
            if (testcaseObjectCollection == null)
            {
                throw new System.ArgumentNullException("testcaseObjectCollection");
            }

            // All items are checked before any conversion starts, so a null item fails the whole
            // call and no part of the list is built. An empty list returns an empty result.
            if (testcaseObjectCollection.Any(x => x == null))
            {
                throw new System.ArgumentException("Collection contains NULL value(s)");
            }

            List<IStorageData> storageDataCollection = new List<IStorageData>();
            foreach (ICoreObject testcaseObject in testcaseObjectCollection)
            {
                // Output order matches input order, one record per object.
                storageDataCollection.Add(this.ConvertCoreObjectToStorageData(testcaseObject));
            }

            return storageDataCollection;
        }

        internal IStorageData ConvertCoreObjectToStorageData(ICoreObject testcaseObject)
        {
            if (testcaseObject == null)
            {
                throw new System.ArgumentNullException("testcaseObject");
            }

            ICoreAttributes coreAttributes = (ICoreAttributes)testcaseObject.GetAttributeSet(typeof(ICoreAttributes));

            // The expando set supplies every XML or text attribute read below, and each one is
            // stored through ToString.
            IGenericAttributeSet attrList
                   = (IGenericAttributeSet)testcaseObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

            string executionInfoXmlData = attrList.GetAttribute("ExecutionInfo").ToString();
            // The scope entries take this object's id as their parent id, which links them back to
            // the record built below.
            var scopeStorageDataCollection = this.GetScopeStorageData(executionInfoXmlData, testcaseObject.Id.ToString());

            ICoreObject parentCoreObject = testcaseObject.GetParent();

            // The second argument is the parent object's id, so each record points to the object
            // that contains it.
            return new Siemens.Welrator.Testsuite.Base.CoreStorage.Data.StorageData(
                 testcaseObject.Id.ToString(),
                 parentCoreObject.Id.ToString(),
                 coreAttributes.Name,
                 new Dictionary<string, object>()
                     {
                         { "Subtype", coreAttributes.Subtype },
                         { "TestcaseData", attrList.GetAttribute("TestcaseData").ToString() },
                         { "MetaInfo", attrList.GetAttribute("MetaInfo").ToString() },
                         { "ApplicationInternalInfo", attrList.GetAttribute("ApplicationInternalInfo").ToString() }
                     },
                 scopeStorageDataCollection,
                 testcaseObject.IsReadOnly);
        }

        internal List<IBaseScopeStorageData> GetScopeStorageData(string xmlData, string parentId)
        {
            if (string.IsNullOrWhiteSpace(xmlData))
            {
                // Null, empty and whitespace-only input all raise ArgumentNullException rather
                // than ArgumentException.
                throw new System.ArgumentNullException("xmlData");
            }

            if (string.IsNullOrWhiteSpace(parentId))
            {
                throw new System.ArgumentNullException("parentId");
            }

            var resultBaseStorageDataCollection = new List<IBaseScopeStorageData>();

            var xmlDataExtractor = new SystemTest.Common.Helpers.XmlDataExtractor();
            var opcAddress = xmlDataExtractor.ReadPropertyValueFromXml(xmlData, "OpcuaAddress");
            var targetFolderPath = xmlDataExtractor.ReadPropertyValueFromXml(xmlData, "TargetFolderPath");
            var serverInterfaceType = xmlDataExtractor.ReadPropertyValueFromXml(xmlData, "ServerInterfaceType");
            // Enum.Parse here is case-sensitive and throws when the extracted text names no
            // ServerInterface member.
            var serverInterface = (ServerInterface)System.Enum.Parse(typeof(ServerInterface), serverInterfaceType);
            // Each XML document gives exactly one scope entry, so the returned list always holds
            // one element.
            var scopeData = new Data.ScopeStorageData(parentId, opcAddress, targetFolderPath, serverInterface);
            resultBaseStorageDataCollection.Add(scopeData);

            return resultBaseStorageDataCollection;
        }
    }
}
