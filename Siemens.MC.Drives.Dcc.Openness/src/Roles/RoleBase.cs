using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Unified;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.Diagnostic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Automation.Openness.ObjectModel;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Each role instance represents a specific business logic object, which we will call represented object in the following.
    /// A role always contains a reference to the represented object. Access to properties of the represented object is granted
    /// through property adapters. Through the role, commands can be executed on the represented object. Every role also contains
    /// a working context, which provides access to all other valid business logic objects (devices, programs, etc.).
    /// Roles are contained in a tree, that represents the structure of the business logic objects. The role interface only
    /// offers read access to the structure. The fact that the tree resembles the business logic structure is an artefact
    /// that is not intended to be used by DCC Openness clients, and may change without notice.
    /// </summary>
    public abstract class RoleBase : IDccRole, IBrowsable, IServiceProvider, IPropertyContainer, IBrowsableTypeInfo, ICommonObjectIdSupport, IWorkingContextProvider
    {
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// The same working context is exposed through both the public property and the explicit
        /// interface member.
        /// </summary>
        protected RoleBase(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        #region IDccRole

        /// <summary>
        /// Each attribute constraint narrows the previous result, so a candidate must match all of
        /// them. Values are compared with each attribute's own comparer; for example, block names
        /// compare case-insensitively. Filtering is deferred until the result is enumerated. Each
        /// lambda captures its own constraint, since the foreach variable is fresh on every
        /// iteration.
        /// </summary>
        public IEnumerable<IDccRole> Find(string relationName,
            IDictionary<IAttribute, object> attributeConstraints)
        {
            ArgumentForSQ.VerifyNotNull(attributeConstraints, "attributeConstraints");

            // Only role-specific relations are searched here; Parent is resolved only by
            // GetRelatedObjects.
            var relatedObjectsIfAny = GetRoleSpecificRelatedObjectsIfDefined(relationName);
            foreach (var attributeConstraint in attributeConstraints)
            {
                var attributeName = attributeConstraint.Key.Name;
                relatedObjectsIfAny = relatedObjectsIfAny
                    .Where(candidateObject =>
                        {
                            var candidateAttribute = candidateObject[attributeName];
                            return candidateAttribute.EqualityComparer.Equals(candidateAttribute.PropertyValue, attributeConstraint.Value);
                        });
            }

            return relatedObjectsIfAny;
        }

        public abstract IDccPropertyAdapter InternalGetPropertyAdapter(string name);

        /// <summary>
        /// Returns the "Parent" role for this role. This is used by GetRelatedObjects() to resolve the "Parent" relation.
        /// </summary>
        /// <returns>Role representing the parent of the business logic object represented by this role.</returns>
        internal abstract IBrowsable Parent { get; }

        /// <summary>
        /// Returns null when this role does not know the relation. Derived roles override this to
        /// supply their own relations.
        /// </summary>
        protected virtual IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            return null;
        }

        /// <summary>
        /// Only Common.SetProperty is handled here, and any other command ID returns Error. A
        /// FailedResultException from an adapter setter becomes a command result instead of
        /// propagating.
        /// </summary>
        public virtual CommandResult Execute(ICommand command)
        {
            ArgumentForSQ.VerifyNotNull(command, "command");

            switch (command.CommandID)
            {
                case "Common.SetProperty":
                    // Both the Name and Value arguments must be present, and Name must be a string
                    // for the cast to succeed.
                    var propertyName = (string)command.Arguments["Name"];
                    var value = command.Arguments["Value"];
                    try
                    {
                        this[propertyName].PropertyValue = value;
                    }
                    catch (FailedResultException ex)
                    {
                        return Utilities.CreateCommandResult(ex.Result, WorkingContext);
                    }
                    return new CommandResult(CommandReturnCodes.OK);
                default:
                    return new CommandResult(CommandReturnCodes.Error);
            }
        }

        #endregion

        #region ICommonObjectIdSupport

        /// <summary>
        /// Writes this role's identifier string and returns the represented object. This base
        /// supplies an empty identifier and a null object.
        /// </summary>
        public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {

            if (writer == null)
            {
                throw new NotSupportedException("writer is null");
            }

            writer.WriteString(IdentifierValue);
            return RepresentedCommonlyIdentifiableObject;
        }

        protected virtual object RepresentedCommonlyIdentifiableObject => null;

        protected virtual string IdentifierValue => string.Empty;

        #endregion

        #region IBrowsable

        public virtual bool IsDeleted => false;

        public bool IsLink => false;

        public bool SupportsMultiRelationQuery => false;

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return this;
        }

        /// <summary>
        /// Exactly one relation name is accepted. Parent is resolved first, then role-specific
        /// relations. Null means this role does not know the relation.
        /// </summary>
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null || relationNames.Count() != 1)
            {
                throw new ArgumentException("relationNames invalid!");
            }

            IEnumerable<IBrowsable> relatedObjectsIfAny =
                (IEnumerable<IBrowsable>)GetBasicRelatedObjectsIfDefined(relationNames[0]) ??
                GetRoleSpecificRelatedObjectsIfDefined(relationNames[0]);
            if (relatedObjectsIfAny == null)
            {
                return null;
            }
            // Materialized once, so deferred filtering is not re-run each time the collection is
            // enumerated.
            var enumerableAsCollection = relatedObjectsIfAny.ToList();
            return new BrowsableCollection(enumerableAsCollection, sorter, filter, collectionBehavior);
        }
        #endregion

        private List<IBrowsable> GetBasicRelatedObjectsIfDefined(string relationName)
        {
            var roleList = new List<IBrowsable>();

            // Parent is the one relation every role supports, and its list always holds exactly
            // one entry.
            if (relationName == "Parent")
            {
                roleList.Add(Parent);
                return roleList;
            }

            return null;
        }

        #region IBrowsableTypeInfo

        public virtual string TypeName => GetType().FullName;

        public IBrowsableTypeInfo[] GetBaseTypes() { return null; }

        public ImageResource GetIcon() { return null; }

        public MultiLanguageString GetLocalizedAttributeName(string attributeName) { return new MultiLanguageString(string.Empty); }

        public MultiLanguageString GetLocalizedTypeName(bool plural) { return new MultiLanguageString(string.Empty); }

        public string GetNameOfNameAttribute() { return string.Empty; }

        #endregion IBrowsableTypeInfo

        public string ResolverDlcId => "Siemens.MC.Drives.Dcc.Openness.RoleProviderDlc";

        #region IWorkingContextProvider

        public IWorkingContext WorkingContext => m_WorkingContext;

        IWorkingContext IWorkingContextProvider.WorkingContext => m_WorkingContext;

        #endregion

        #region IServiceProvider

        /// <summary>
        /// Returns this role for any type it is an instance of, otherwise null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new NotSupportedException("serviceType is null");
            }

            //this may not be sufficient for derived roles
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return null;
        }

        #endregion


        IPropertyAdapter IPropertyContainer.this[string propertyName] => this[propertyName];
        public IList<string> Properties { get; }

        /// <summary>
        /// No delegate is stored in this class, so it never raises this event.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { DummyFunctionForSQ.EmptyAddEvent(value); }
            remove { DummyFunctionForSQ.EmptyRemoveEvent(value); }
        }

        /// <summary>
        /// Delegates to the derived role. For chart roles, an unknown name yields null.
        /// </summary>
        public IDccPropertyAdapter this[string propertyName] => InternalGetPropertyAdapter(propertyName);
    }
}
