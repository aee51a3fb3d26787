/*
 * Declares the contracts of a domain object model. Each object reads and writes attributes by
 * integer id, follows relations by relation id, and creates or deletes children, and most of these
 * operations report through IEsResult. Each object's type describes its attributes and relations.
 * Linked objects come back as a list that raises a change event. A visitor contract with a
 * caller-chosen ticket type gets callbacks for objects and relations, and each callback returns a
 * SearchMode. ISequenceControl adds reordering within a relation.
 */
namespace Siemens.Welrator.ES.Interfaces {
  using System;
  using System.Collections.Generic;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.Meta;
  using Siemens.Welrator.ES.ErrorHandling;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  //
  //  Interfaces
  //
  #region IDomainObject
  public interface IDomainObject : IServiceProvider {
    // object infos
    string Name { get; }
    bool IsDeleted { get; }
    event EventHandler<DomainObjectChangedEventArgs> ObjectChangedEvent;
    // object properties
    IDomainObjectType GetObjectType();
    object GetAttribute(int attributeId);
    /// <summary>
    /// Each Validate method takes the same arguments as the matching Set method, so a value can be
    /// checked before it is written; the overloads differ only by an extra untyped targetSystemData
    /// argument.
    /// </summary>
    IEsResult ValidateValue(int attributeId, object value);
    IEsResult ValidateValue(int attributeId, object value, object targetSystemData);
    IEsResult SetAttribute(int attributeId, object value);
    IEsResult SetAttribute(int attributeId, object value, object targetSystemData);
    /// <summary>
    /// The dictionary is keyed by attribute id, so one call checks or sets several attributes and
    /// returns one IEsResult for all of them.
    /// </summary>
    IEsResult ValidateValues(IDictionary<int, object> attributes);
    IEsResult ValidateValues(IDictionary<int, object> attributes, object targetSystemData);
    IEsResult SetAttributes(IDictionary<int, object> attributes);
    IEsResult SetAttributes(IDictionary<int, object> attributes, object targetSystemData);
    ICustomAttributeSet GetCustomAttributeSet(int attributeSetId);
    // relations
    IDomainObject GetParent();
    IDomainObject GetRepresentative();
    IDomainObject GetLinkedObject(int relationId);
    /// <summary>
    /// The overload with DomainCollectionParams lets the caller shape the collection it gets back
    /// for the same relation id.
    /// </summary>
    IDomainObjectCollection GetLinkedObjects(int relationId);
    IDomainObjectCollection GetLinkedObjects(int relationId, DomainCollectionParams collectionParams);
    IDomainObject LookupChild(Int32[] typeIds, Object id);
    // object modifiers
    ICreationResult CanCreateChild(ObjectParams initializer);
    ICreationResult CreateChild(ObjectParams initializer);
    /// <summary>
    /// The batch forms return a single IEsResult rather than one creation result per initializer.
    /// </summary>
    IEsResult CanCreateChildren(IEnumerable<ObjectParams> initializers);
    IEsResult CreateChildren(IEnumerable<ObjectParams> initializers);
    IEsResult CanDelete();
    IEsResult Delete();
  }
  #endregion

  #region ObjectCollections
  /// <summary>
  /// Besides the IList members, a collection reports its DomainCollectionKind and raises
  /// CollectionChangedEvent, and it is IDisposable, so holders dispose it when done.
  /// </summary>
  public interface IDomainObjectCollection : IList<IDomainObject>, IDisposable {
    DomainCollectionKind Kind { get; }
    event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent;
  }
  #endregion

  #region MetaModel
  public interface IDomainObjectType {
    // Type Info
    int Id { get; }
    string Name { get; }
    string FullName { get; }
    // Queries
    bool IsTypeOf(int typeId);
    // Attribute infos
    ICollection<DomainAttributeInfo> GetAttributes();
    ICollection<DomainRelationInfo> GetRelations();
    DomainAttributeInfo GetAttribute(int attributeId);
    DomainRelationInfo GetRelation(int relationId);
  }
  #endregion

  #region Object visitor
  /// <summary>
  /// Aliases share the values of the first four names, so IgnoreChildren and SkipChildren both
  /// equal Skip and a switch cannot tell them apart. Exit is 0, so a default SearchMode means Exit.
  /// </summary>
  public enum SearchMode {
    Exit,
    Process,
    Skip,
    Break,
    // The names the callers use: other names of the values above, and the further values they need.
    IgnoreChildren = Skip,
    SkipChildren = Skip,
    IgnoreSubtree = Break,
    Continue = Process,
    AbortSearch = Exit,
  }

  public interface IDomainObjectVisitor<TTicket> {
    /// <summary>
    /// VisitObject receives the parent's ticket and hands out this object's own ticket.
    /// PostVisitObject and the relation callbacks then get that ticket, which carries per-object
    /// state from parent to child.
    /// </summary>
    SearchMode VisitObject(IDomainObject obj, TTicket parentTicket, out TTicket ticket);
    SearchMode PostVisitObject(IDomainObject obj, TTicket ticket);
    SearchMode VisitRelation(IDomainObject obj, Int32 relationId, TTicket ticket);
    SearchMode PostVisitRelation(IDomainObject obj, Int32 relationId, TTicket ticket);
  }
  #endregion

  public interface ISequenceControl : IServiceProvider, IDomainObject {
    /// <summary>
    /// CanChangeSequence is the check for the same relation id that ChangeSequence takes.
    /// ChangeSequence takes a list of source indices but only a single target index.
    /// </summary>
    IEsResult CanChangeSequence(int relationId);
    IEsResult ChangeSequence(
        int relationId,
        IList<int> fromIndices,
        int toIndex,
        bool toEffective);
  }
}
