/*
 * Describes a browsable type whose own data (icon, localized names, name attribute, type name,
 * base types) falls back to a template type when unset. It also builds chains of such types named
 * after the target-system hierarchy of a context object. GetTargetName walks from the context's
 * target through BaseMeta and returns the names root-first, or "Neutral" when there is no working
 * context or target. The factories append those names as dot segments, creating either one type
 * per segment or a single type with the full name, and can mirror a whole single-inheritance chain
 * of domain types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Coordinates;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public sealed class CommonBrowsableTypeInfo : IBrowsableTypeInfo
    {
        /// <summary>
        /// Fallback for every value left null in this instance, including the base types.
        /// </summary>
        private IBrowsableTypeInfo m_TemplateType;
        /// <summary>
        /// When non-null, these replace the template's base types; SetBaseTypes and SetBaseType
        /// overwrite them after construction.
        /// </summary>
        private IBrowsableTypeInfo[] m_BaseTypes;
        private ImageResource m_Icon;
        private IDictionary<string, MultiLanguageString> m_LocalizedAttributeNames;
        private MultiLanguageString m_LocalizedTypeNameSingular;
        private MultiLanguageString m_LocalizedTypeNamePlural;
        private string m_NameOfNameAttribute;
        private string m_TypeName;

        public CommonBrowsableTypeInfo(IBrowsableTypeInfo templateType, IBrowsableTypeInfo[] baseTypes, ImageResource icon, IDictionary<string, MultiLanguageString> localizedAttributeNames, MultiLanguageString localizedTypeNameSingular, MultiLanguageString localizedTypeNamePlural, string nameOfNameAttribute, string typeName)
        {
            this.m_TemplateType = templateType;
            this.m_BaseTypes = baseTypes;
            this.m_Icon = icon;
            this.m_LocalizedAttributeNames = localizedAttributeNames;
            this.m_LocalizedTypeNameSingular = localizedTypeNameSingular;
            this.m_LocalizedTypeNamePlural = localizedTypeNamePlural;
            this.m_NameOfNameAttribute = nameOfNameAttribute;
            this.m_TypeName = typeName;
        }

        /// <summary>
        /// Leaves the icon, localized names and name attribute null, so all of them come from
        /// templateType.
        /// </summary>
        public CommonBrowsableTypeInfo(IBrowsableTypeInfo templateType, IBrowsableTypeInfo[] baseTypes, string typeName)
        {
            this.m_TemplateType = templateType;
            this.m_BaseTypes = baseTypes;
            this.m_TypeName = typeName;
        }

        /// <summary>
        /// Creates one type per target name, each extending the name by one dot segment and having
        /// the previous type as its only base. For example, "Fb" with targets A then B gives "Fb.A"
        /// based on baseTypes, then "Fb.A.B" based on "Fb.A", and returns "Fb.A.B". With
        /// createBaseType, a plain "Fb" comes first and becomes the base of "Fb.A". GetTargetName
        /// yields at least one name, so the result is not null even without createBaseType.
        /// </summary>
        public static CommonBrowsableTypeInfo CreateTargetSystemHierarchy(IServiceProvider contextObject, IBrowsableTypeInfo templateType, string typeName, IBrowsableTypeInfo[] baseTypes, bool createBaseType)
        {
            IEnumerable<string> targetName = CommonBrowsableTypeInfo.GetTargetName(contextObject);

            StringBuilder sb = new StringBuilder(128);
            sb.Append(typeName);

            IBrowsableTypeInfo[] currentBaseTypes = baseTypes;
            CommonBrowsableTypeInfo result = null;

            if (createBaseType)
            {
                result = new CommonBrowsableTypeInfo(templateType, currentBaseTypes, sb.ToString());
                currentBaseTypes = new IBrowsableTypeInfo[] { result };
            }

            foreach (string targetNameMemeber in targetName)
            {
                sb.Append('.');
                sb.Append(targetNameMemeber);
                result = new CommonBrowsableTypeInfo(templateType, currentBaseTypes, sb.ToString());
                currentBaseTypes = new IBrowsableTypeInfo[] { result };
            }

            return result;
        }

        public static IBrowsableTypeInfo CreateParallelTargetSystemHierarchy(IServiceProvider contextObject, IBrowsableTypeInfo domainType)
        {
            Stack<IBrowsableTypeInfo> conceptStack = new Stack<IBrowsableTypeInfo>(10);

            IBrowsableTypeInfo concept = domainType;
            do
            {
                if (!conceptStack.Contains(concept))
                {
                    conceptStack.Push(concept);
                }
                IBrowsableTypeInfo[] baseConcepts = concept.GetBaseTypes();
                // The walk climbs only while a type has exactly one base; no base or several bases
                // end it, so only the single-inheritance part of the chain is mirrored.
                if (baseConcepts.Length == 1)
                {
                    concept = baseConcepts[0];
                }
                else
                {
                    concept = null;
                }
            } while (concept != null);

            CommonBrowsableTypeInfo lastResult = null;
            // Popping yields the root-most concept first, so each mirror is based on the last
            // mirror of its parent concept. For example, domain D based on C with target A gives
            // "C.A" with no bases, then "D.A" based on "C.A", each using its concept as template.
            while (conceptStack.Count > 0)
            {
                IBrowsableTypeInfo currentConcept = conceptStack.Pop();
                IBrowsableTypeInfo[] currentBaseTypes = lastResult == null ? BrowsableHelper.EmptyBaseTypes : new IBrowsableTypeInfo[] { lastResult };
                CommonBrowsableTypeInfo result = CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(contextObject, currentConcept, currentConcept.TypeName, currentBaseTypes, false);
                lastResult = result;
            }

            // The cast is needed because GetBaseTypes is implemented explicitly. The final mirror
            // also gets the domain type itself as first base, so "D.A" ends with the bases D and
            // "C.A".
            IBrowsableTypeInfo[] oldBaseTypes = ((IBrowsableTypeInfo)lastResult).GetBaseTypes();
            IBrowsableTypeInfo[] newBaseTypes = new IBrowsableTypeInfo[oldBaseTypes.Length + 1];
            newBaseTypes[0] = domainType;
            oldBaseTypes.CopyTo(newBaseTypes, 1);
            lastResult.SetBaseTypes(newBaseTypes);

            return lastResult;
        }

        public static CommonBrowsableTypeInfo CreateTargetSystemSpecific(IServiceProvider contextObject, IBrowsableTypeInfo templateType, string typeName, IBrowsableTypeInfo[] baseTypes)
        {
            IEnumerable<string> targetName = CommonBrowsableTypeInfo.GetTargetName(contextObject);

            // Appends every target name root-first, e.g. "Fb" with targets A then B becomes
            // "Fb.A.B", without creating intermediate types.
            StringBuilder sb = new StringBuilder(typeName, 128);
            foreach (string targetNameMemeber in targetName)
            {
                sb.Append('.');
                sb.Append(targetNameMemeber);
            }

            return new CommonBrowsableTypeInfo(templateType, baseTypes, sb.ToString());
        }

        private static IEnumerable<string> GetTargetName(IServiceProvider contextObject)
        {
            Stack<string> stack = new Stack<string>(4);

            // Without a working context, the target lookup is skipped and the "Neutral" fallback
            // below applies.
            IWorkingContext workingContext = Tools.GetWorkingContext(contextObject, false);

            if (workingContext != null)
            {
                TargetBroker targetBroker = TargetBroker.Load(workingContext);
                TargetMeta targetMeta = targetBroker.GetTargetMeta(contextObject);
                // Pushing from the concrete target up to its root leaves the root on top, and
                // enumerating a Stack returns the top first, so callers see the names root-first.
                while (targetMeta != null)
                {
                    stack.Push(targetMeta.Name);
                    targetMeta = targetMeta.BaseMeta;
                }
            }

            if (stack.Count == 0)
            {
                stack.Push("Neutral"); // No target, using Neutral
            }

            return stack;
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            // Own base types win even when the array is empty; only null defers to the template,
            // and with neither set, the shared empty array is returned.
            IBrowsableTypeInfo[] result = null;
            if (this.m_BaseTypes != null)
            {
                result = this.m_BaseTypes;
            }
            else if (this.m_TemplateType != null)
            {
                result = this.m_TemplateType.GetBaseTypes();
            }
            else
            {
                result = BrowsableHelper.EmptyBaseTypes;
            }

            return result;
        }

        internal void SetBaseTypes(IBrowsableTypeInfo[] baseTypes)
        {
            this.m_BaseTypes = baseTypes;
        }

        internal void SetBaseType(IBrowsableTypeInfo baseType)
        {
            this.m_BaseTypes = new IBrowsableTypeInfo[] { baseType };
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            // Try own icon
            if (this.m_Icon != null)
            {
                return this.m_Icon;
            }

            // Try template
            if (this.m_TemplateType != null)
            {
                return this.m_TemplateType.GetIcon();
            }

            return null;
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // Try own names
            MultiLanguageString name = null;
            // Only names found in the own dictionary are returned; a missing key still falls
            // through to the template.
            if (this.m_LocalizedAttributeNames != null)
            {
                if (this.m_LocalizedAttributeNames.TryGetValue(attributeName, out name))
                {
                    return name;
                }
            }

            // Try template builder
            if (this.m_TemplateType != null)
            {
                return this.m_TemplateType.GetLocalizedAttributeName(attributeName);
            }

            return null;
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            // Try own names
            MultiLanguageString name = plural ? this.m_LocalizedTypeNamePlural : this.m_LocalizedTypeNameSingular;
            if (name != null)
            {
                return name;
            }

            // Try template builder
            if (this.m_TemplateType != null)
            {
                return this.m_TemplateType.GetLocalizedTypeName(plural);
            }

            return null;
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            // Try own data
            if (this.m_NameOfNameAttribute != null)
            {
                return this.m_NameOfNameAttribute;
            }

            // Try template
            if (this.m_TemplateType != null)
            {
                return this.m_TemplateType.GetNameOfNameAttribute();
            }

            // Default attribute name when neither this type nor any template supplies one.
            return "FunctionCharts.Name";
        }

        string IBrowsableTypeInfo.TypeName
        {
            get
            {
                // Try own data
                if (this.m_TypeName != null)
                {
                    return this.m_TypeName;
                }

                // Try template
                if (this.m_TemplateType != null)
                {
                    return this.m_TemplateType.TypeName;
                }

                return null;
            }
        }
    }
}
