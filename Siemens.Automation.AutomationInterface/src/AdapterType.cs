/*
 * Describes one adapter type (its names, indexes, flags, relation lists and attribute lists) and
 * ties it to the AdapterInformation that created it. The constructor leaves every list empty but
 * never null, so whoever reads the description can add entries straight away. GetDisplayText takes
 * a resource name and turns it into display text, using either the normal or the target resource
 * table of the owning AdapterInformation. GetResourceNameOfAttribute finds which resource name
 * belongs to an attribute name, searching this type's own lists first. It then descends into the
 * adapter types reached through invisible child relations.
 */
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// This class is generated from the information of the XML file which describes the
    /// adapter type. The most of the public members in this class have to be filled from
    /// the XML file. The responsibility for the filling is on the adapter-developer.
    /// </summary>
    public class AdapterType
    {
        /// <summary>
        /// The owning description handed to the constructor; GetDisplayText gets its resource
        /// tables from it and GetResourceNameOfAttribute looks up nested adapters through it.
        /// </summary>
        public AdapterInformation AdapterInformation { get; private set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public string SpecializedType { get; set; }
        public string Icon { get; set; }
        public int Id { get; set; }
        public int ClassInfoIndex { get; set; }
        public int CreatorClassIndex { get; set; }
        public int RelationFromParent { get; set; }
        /// <summary>
        /// ResourceIndex selects the entry GetDisplayText uses from the normal resource table, and
        /// TargetResourceIndex selects the one it uses from the target resource table; both stay 0
        /// unless set.
        /// </summary>
        internal int ResourceIndex { get; set; }
        internal int TargetResourceIndex { get; set; }
        public SortCriterion SortCriterion { get; set; }
        public bool SortCriterionCaseSensitive { get; set; }
        public bool CanMove { get; set; }
        public bool CanDelete { get; set; }
        public bool ExportIfNotSelected { get; set; }
        public bool ExportOnlyIfUsed { get; set; }
        public bool CheckProtection { get; set; }

        public AdapterInformation.Identification Identification { get; set; }
        public AdapterInformation.ObjectName ObjectName { get; set; }
        public AdapterInformation.ParentRelation ParentRelation { get; set; }
        /// <summary>
        /// The list properties have private setters and are created once in the constructor, so
        /// callers fill them with Add rather than replacing them.
        /// </summary>
        public List<AdapterInformation.ChildRelation> ChildRelations { get; private set; }
        public List<AdapterInformation.ChildRelation> InvisibleChildRelation { get; private set; }
        public List<AdapterInformation.FolderChild> FolderChildRelations { get; private set; }
        public List<AdapterInformation.RelatedObject> RelatedObjects { get; private set; }
        public List<AdapterInformation.CheckUsedObjects> CheckUsedObjects { get; private set; }
        public List<AdapterInformation.AttributeInformation> Attributes { get; private set; }
        public List<AdapterInformation.AttributeInformation> TargetAttributes { get; private set; }
        public List<AdapterInformation.AttributeSetInformation> AttributeSets { get; private set; }
        public List<string> ParentTypes { get; private set; }

        /// <summary>
        /// Defaults: sort by name, case-sensitive, with empty Identification and ObjectName
        /// objects; strings stay null, the other ints 0 and the other bools false.
        /// </summary>
        internal AdapterType(AdapterInformation parentInfo)
        {
            this.RelatedObjects = new List<AdapterInformation.RelatedObject>();
            this.CheckUsedObjects = new List<AdapterInformation.CheckUsedObjects>();
            this.ChildRelations = new List<AdapterInformation.ChildRelation>();
            this.InvisibleChildRelation = new List<AdapterInformation.ChildRelation>();
            this.FolderChildRelations = new List<AdapterInformation.FolderChild>();
            this.Attributes = new List<AdapterInformation.AttributeInformation>();
            this.TargetAttributes = new List<AdapterInformation.AttributeInformation>();
            this.AttributeSets = new List<AdapterInformation.AttributeSetInformation>();
            this.ParentTypes = new List<string>();
            this.SortCriterion = SortCriterion.ByName;
            this.SortCriterionCaseSensitive = true;
            this.Identification = new AdapterInformation.Identification();
            this.ObjectName = new AdapterInformation.ObjectName();
            this.AdapterInformation = parentInfo;
            this.CreatorClassIndex = 0;
        }

        /// <summary>
        /// The target branch looks up by TargetResourceIndex, the normal branch by ResourceIndex.
        /// The flag chooses whether the target resource table or the normal resource table
        /// supplies the assembly and class used to resolve resourceName.
        /// </summary>
        public string GetDisplayText(string resourceName, bool isTargetAttribute)
        {
            AdapterInformation.ClassInfo classInfo;
            if (isTargetAttribute)
            {
                classInfo = AdapterInformation.GetTargetResourceInfo(this.TargetResourceIndex);
            }
            else
            {
                classInfo = AdapterInformation.GetResourceInfo(this.ResourceIndex);
            }
            // The resource name is combined with the assembly and class of the chosen ClassInfo,
            // and the resulting MultiLanguageString is converted to text.
            string displayText = new Siemens.Automation.Basics.MultiLanguageString(resourceName, classInfo.Assembly, classInfo.ClassName).ToString();
            
            return displayText;
        }

        /// <summary>
        /// Searches attribute sets, then Attributes, then TargetAttributes, then the adapters of
        /// invisible child relations; the first name match decides the result. If that match has a
        /// null or empty ResourceName, the method returns false without looking further. For
        /// example, if "X" sits in an attribute set with no resource name and also in Attributes
        /// with one, the result is false.
        /// </summary>
        public bool GetResourceNameOfAttribute(string attributeName, out string resourceName, out AdapterType adapter, out bool isTargetAttribute)
        {
            // Every out value gets a default here, so each return path leaves them defined;
            // adapter stays this unless a nested search replaces it.
            resourceName = "";
            adapter = this;
            isTargetAttribute = false;
            foreach(AdapterInformation.AttributeSetInformation attributeSet in AttributeSets)
            {
                foreach(AdapterInformation.AttributeInformation attribute in attributeSet.Attributes)
                {
                    if(attribute.Name == attributeName)
                    {
                        if(attribute.ResourceName != null && attribute.ResourceName.Length > 0)
                        {
                            resourceName = attribute.ResourceName;
                            return true;
                        }
                        return false;
                    }
                }
            }
            foreach (AdapterInformation.AttributeInformation attribute in Attributes)
            {
                if (attribute.Name == attributeName)
                {
                    if (attribute.ResourceName != null && attribute.ResourceName.Length > 0)
                    {
                        resourceName = attribute.ResourceName;
                        return true;
                    }
                    return false;
                }
            }
            // isTargetAttribute is set before the resource name is checked, so it stays true even
            // when this match returns false.
            foreach (AdapterInformation.AttributeInformation attribute in TargetAttributes)
            {
                if (attribute.Name == attributeName)
                {
                    isTargetAttribute = true;
                    if (attribute.ResourceName != null && attribute.ResourceName.Length > 0)
                    {
                        resourceName = attribute.ResourceName;
                        return true;
                    }
                    return false;
                }
            }
            // Each nested call rewrites all three out values, even when it returns false; an
            // included type whose adapter lookup gives null is skipped.
            foreach (AdapterInformation.ChildRelation child in InvisibleChildRelation)
            {
                foreach (AdapterInformation.IncludedType includedType in child.IncludedTypes)
                {
                    AdapterType includedAdapterType = AdapterInformation.GetAdapter(includedType.AdapterName, includedType.SpecializedType, false);
                    if (includedAdapterType != null && includedAdapterType.GetResourceNameOfAttribute(attributeName, out resourceName, out adapter, out isTargetAttribute))
                        return true;
                }
            }
            // Reached only when no list here or in any nested adapter held an attribute with this
            // name.
            return false;

        }
    }
}
