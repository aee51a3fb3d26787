/*
 * Presents a wrapped ruleset browsable as a ruleset node of its own type, with no relations and no
 * icon. The class is its own type info, so GetBrowsableType returns the same instance. Property
 * lookups go through GetService to the wrapped browsable, so callers see the wrapped object's
 * properties under the fixed type name "Styleguide.Browsable.Ruleset".
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Browsables
{
    /// <summary>
    /// Browsable for ruleset.
    /// </summary>
    internal class OpennessRuleset : IBrowsable, IBrowsableTypeInfo, IServiceProvider
    {
        /// <summary>
        /// The wrapped ruleset browsable. It is set once in the constructor, is never null after
        /// that, and is used only to supply the property container.
        /// </summary>
        private IBrowsable m_RulesetBrowsable;

        /// <summary>
        /// Instantiates OpennessRuleset browsable.
        /// </summary>
        /// <param name="rulesetBrowsable">Browsable for Ruleset</param>
        public OpennessRuleset(IBrowsable rulesetBrowsable)
        {
            // Failing here means GetService never has to check the field for null.
            if (null == rulesetBrowsable)
            {
                throw new ArgumentNullException("rulesetBrowsable");
            }

            m_RulesetBrowsable = rulesetBrowsable;
        }


        bool IBrowsable.IsLink
        {
            get { return false; }
        }

        bool IBrowsable.IsDeleted
        {
            get { return false; }
        }

        bool IBrowsable.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (null == relationNames)
            {
                throw new ArgumentNullException("relationNames");
            }

            // The node has no relations. Any relation name gives an empty collection, and it is
            // always immutable whatever collectionBehavior asks for. Only a null array is
            // rejected.
            return new BrowsableCollection(BrowsableCollectionBehavior.Immutable);
        }

        string IBrowsableTypeInfo.TypeName
        {
            get
            {
                return "Styleguide.Browsable.Ruleset";
            }
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            // The plural flag is ignored, so singular and plural requests get the same resource
            // text.
            return new MultiLanguageString(Resources.Default_Ruleset);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return new IBrowsableTypeInfo[] { };
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // No translation is done: asking for "Name" gives a string built from "Name" itself.
            return new MultiLanguageString(attributeName);
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return null;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(IPropertyContainer) == serviceType)
            {
                // Property access goes to the wrapped browsable, so edits through the container
                // act on that object and not on this one.
                return m_RulesetBrowsable.GetService<IPropertyContainer>();
            }

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            // Any other service type, including IServiceProvider itself, gives null.
            return null;
        }
    }
}
