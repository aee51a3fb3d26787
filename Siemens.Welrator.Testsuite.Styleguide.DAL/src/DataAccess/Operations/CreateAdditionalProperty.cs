/*
 * Adds an additional property to each listed rule of a cached ruleset. It saves an updated copy of
 * the ruleset XML to storage before it changes the in-memory objects. Execute validates the list
 * and finds the ruleset from the first entry's ParentId. For each entry it builds the default
 * property element, attaches it to the rule's XML and stores a full ruleset copy in the entry's
 * Data. It then calls the storage Update. The rule and ruleset objects change only after a
 * successful update, and a failed update returns null with earlier entries already applied.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// This operation encapsulates adding new additional property
    /// </summary>
    internal class CreateAdditionalProperty : IOperation
    {
        private readonly IPlatformWrapper m_ParentObject;

        /// <summary>
        /// Ruleset cache resolved by name at construction; the cached ruleset, rule and property
        /// objects are changed in place.
        /// </summary>
        private readonly Cache<IRulesetDA> m_Cache;

        /// <summary>
        /// Initializes a new instance of the CreateAdditionalProperty class
        /// </summary>
        /// <param name="parentObject">The parent object</param>
        /// <param name="cacheName">Cache name</param>
        internal CreateAdditionalProperty(IPlatformWrapper parentObject, string cacheName)
        {
            this.m_ParentObject = parentObject;
            this.m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        /// <summary>
        /// Execute the operation
        /// </summary>
        /// <param name="storageManager">storageManager</param>
        /// <param name="informationList">information List</param>
        /// <returns>DataAccess Object</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input information list is empty");
            }

            this.ValidateInputParameters(informationList);
            List<IAdditionalPropertyDA> additionalPropertyList = new List<IAdditionalPropertyDA>();

            // Only the first entry's ParentId selects the ruleset, so every entry in the list is
            // applied to that one ruleset.
            RulesetDA rulesetDA = (RulesetDA)this.m_Cache.Values.Find(x => x.Id == informationList[0].ParentId);
            if (rulesetDA == null)
            {
                throw new ArgumentException("Ruleset object is not available in the cache");
            }

            foreach (TestsuiteInformation information in informationList)
            {
                XElement additionalPropertyElement = this.SetDefaultAdditionalPropertyConfiguration(information);
                // The entry's Id identifies the rule that receives the new property, not the
                // property itself.
                RuleDA ruleDA = (RuleDA)rulesetDA.Rules.FirstOrDefault(x => x.Id == information.Id);
                XElement ruleOldxml = ConvertUtility.GetRuleXElementFromRulesetXElement(rulesetDA.RulesetElement, ruleDA.Id);
                ruleOldxml.Add(additionalPropertyElement);

                // Data is cleared so the "Rules" snapshot added below is the only payload handed
                // to storage.
                information.Data.Clear();
                // The new XElement deep-copies the ruleset XML, and the changed rule element is
                // swapped in. The copy then holds the state after this addition and serves as the
                // undo/redo snapshot.
                XElement ruleSetXmlforUndoRedo = new XElement(rulesetDA.RulesetElement);
                ConvertUtility.ReplaceRuleElement(ruleSetXmlforUndoRedo, ruleOldxml, ruleDA.Id);
                information.Data.Add("Rules", ruleSetXmlforUndoRedo);

                // The undo description is rebuilt from its own fields; the cast requires
                // SupportedValues to be null or an object array.
                information.UndoDescription = new UndoDescription
                {
                    ResourceId = information.UndoDescription.ResourceId,
                    ResourceAssembly = information.UndoDescription.ResourceAssembly,
                    TypeName = information.UndoDescription.TypeName,
                    SupportedValues = (object[])information.UndoDescription.SupportedValues,
                };

                // Storage is updated before any cached object changes, so a rejected update leaves
                // this entry's rule and ruleset objects as they were.
                if (!storageManager.Update(information.ParentId, information, this.m_ParentObject))
                {
                    return null;
                }

                // The DA object comes from the same element that was saved, so cache and persisted
                // XML describe one property.
                IAdditionalPropertyDA additionalPropertyDa = ConvertUtility.CreateAdditionalPropertyDaFromAdditionalPropertyElement(additionalPropertyElement);
                ruleDA.AddAdditionalProperty(additionalPropertyDa);
                // Replacing the ruleset element with the snapshot lets the next entry build on
                // this entry's change.
                rulesetDA.UpdateRulesetElement(ruleSetXmlforUndoRedo);
                additionalPropertyList.Add(additionalPropertyDa);
            }

            return additionalPropertyList;
        }

        /// <summary>
        /// Validates the input parameters
        /// </summary>
        /// <param name="informationList">Information list paramters</param>
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var error = ValidationUtility.ValidateInformationList(informationList, false, false);
            if (!string.IsNullOrEmpty(error))
            {
                throw new ArgumentException(error);
            }
        }

        /// <summary>
        /// Sets the default configuration for the additional property element
        /// </summary>
        /// <param name="information">TestsuiteInformation paramter</param>
        /// <returns>Updated XmlElement</returns>
        private XElement SetDefaultAdditionalPropertyConfiguration(TestsuiteInformation information)
        {
            // The element content comes from RuleAdditionalProperty for the given entry, then is
            // wrapped into XML by XmlUtility.
            return XmlUtility.CreateAdditionalPropertyXmlElement(RuleAdditionalProperty.Instance.MemberTypeAdditionalPropertyElement(information));
        }
    }
}
