/*
 * Turns ruleset core objects into storage data records. The list overload rejects a null list or
 * null entries, then converts the items one by one with the single-object overload. That overload
 * reads the core and expando attribute sets, builds one scope entry per object linked through the
 * execution scope relation, and packs subtype, meta info, internal info and the parsed rules XML
 * into a custom-data dictionary. GetRuleDetails loads the rules blob as XML; the undo/redo and
 * upgrade code also call it.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.ObjectFrame.Meta;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Siemens.Welrator.Testsuite.Base.CoreStorage.Data;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Model;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Data;

namespace Siemens.Welrator.Testsuite.Styleguide.Storage
{
    internal class ConvertUtility
    {
         /// <summary>
        /// Converts the Core Object To Storage Data
        /// </summary>
        /// <param name="rulesetObjecttCollection">The CoreObject to be Converted</param>	
        /// <returns>The converted storage data list</returns>
        internal static List<IStorageData> ConvertCoreObjectToStorageData(List<ICoreObject> rulesetObjecttCollection)
        {
            if (rulesetObjecttCollection == null)
            {
                throw new ArgumentNullException("rulesetObjecttCollection");
            }

            // All entries are checked before any conversion, so a null entry fails the whole call
            // instead of leaving a partly filled list.
            if (rulesetObjecttCollection.Any(x => x == null))
            {
                throw new ArgumentException("Collection contains NULL value(s)");
            }

            List<IStorageData> rulesetStorageDataCollection = new List<IStorageData>();

            foreach (ICoreObject rulesetCoreObject in rulesetObjecttCollection)
            {
                // The output keeps the input order, with one record per input object.
                rulesetStorageDataCollection.Add(ConvertCoreObjectToStorageData(rulesetCoreObject));
            }

            return rulesetStorageDataCollection;
        }

        /// <summary>
        /// Converts the Core Object To Storage Data
        /// </summary>
        /// <param name="rulesetObject">ruleset CoreObject</param>
        /// <returns>ruleset storageData</returns>
        internal static IStorageData ConvertCoreObjectToStorageData(ICoreObject rulesetObject)
        {
            ICoreAttributes coreAttributes = (ICoreAttributes)rulesetObject.GetAttributeSet(typeof(ICoreAttributes));
            IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)rulesetObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
            // Every scope entry carries the ruleset id as its parent id, so a ruleset linked to
            // two scopes yields two entries with the same parent id.
            List<IBaseScopeStorageData> scopeObjectStorageData = rulesetObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation).Cast<ICoreObject>().Select(splCoreObject => new ScopeStorageData(splCoreObject.Id.ToString(), splCoreObject.GetName(), splCoreObject, rulesetObject.Id.ToString())).Cast<IBaseScopeStorageData>().ToList();
            // The parent's Id is read without a null check when the record is built, so the
            // ruleset must have a parent.
            ICoreObject parentCoreObject = rulesetObject.GetParent();

            Dictionary<string, object> customData = new Dictionary<string, object>
            {
                { "Subtype", coreAttributes.Subtype },
                { "MetaInfo", genericAttributeSet.GetAttribute("MetaInfo").ToString() },
                { "ApplicationInternalInfo", genericAttributeSet.GetAttribute("ApplicationInternalInfo").ToString() }
            };

            // Rules are stored as a parsed XElement, while MetaInfo and ApplicationInternalInfo
            // are stored as strings.
            XElement rules = GetRuleDetails(genericAttributeSet.GetAttribute("Rules") as CoreBlob);
            customData.Add("Rules", rules);

            return new StorageData(rulesetObject.Id.ToString(), parentCoreObject.Id.ToString(), coreAttributes.Name, customData, scopeObjectStorageData, rulesetObject.IsReadOnly) as IStorageData;
        }

        /// <summary>
        /// Gets the Rule details
        /// </summary>
        /// <param name="coreBlob">The CoreBlob with XML content</param>
        /// <returns>The Rule XML</returns>
        public static XElement GetRuleDetails(CoreBlob coreBlob)
        {
            // A zero-length blob skips parsing and returns an empty Ruleset root, so callers still
            // get an element to query or add rules to.
            if(coreBlob.Length > 0)
            {
                // The using block closes the reader, and the blob stream it wraps, once the XML
                // has been loaded.
                using (StreamReader streamReader = new StreamReader(coreBlob.GetStream(BlobMode.Open, FileAccess.Read)))
                {
                    return XElement.Load(streamReader);
                }
            }
            return new XElement("Ruleset");
        }
    }
}
