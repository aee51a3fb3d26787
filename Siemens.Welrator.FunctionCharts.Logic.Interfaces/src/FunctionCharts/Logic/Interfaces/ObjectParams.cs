namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about an object for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class ObjectParams : ICloneable
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="ObjectParams"/> class.
      /// </summary>
      public ObjectParams()
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="ObjectParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public ObjectParams(Int32 typeId)
      {
         this.TypeId = typeId;
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="ObjectParams"/> class using another ObjectParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public ObjectParams(ObjectParams source)
      {
         // A null source yields a blank instance with TypeId 0 and Index -1. CreatedObject is
         // never copied, so the copy leads to a new object.
         if (source != null)
         {
            this.TypeId = source.TypeId;
            this.Index = source.Index;
            this.DeepCopy(source);
         }
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the type of the new object.
      /// </summary>
      public Int32 TypeId { get; set; }

      /// <summary>
      /// Gets or sets the attribute values of the new object.
      /// </summary>
      public IDictionary<Int32, Object> Attributes { get; set; }

      /// <summary>
      /// Gets or sets target-specific attribute values.
      /// </summary>
      /// <remarks>
      /// The target-specific attribute values depend on the attributes in this collection
      /// and the the values of the standard attributes of the new object. If a conversion of
      /// standard attributes is required it will be done automatically. Otherwise passing
      /// standard attributes here may cause an unpredictable behavior.
      /// <code>null</code> if no target-specific attributes are provided.
      /// </remarks>
      public IDictionary<String, Object> TargetAttributes { get; set; }

      /// <summary>
      /// Gets or sets the current target-system data of the new object.
      /// </summary>
      public Object TargetSystemData { get; set; }

      /// <summary>
      /// Gets or sets the folder-specific data for the creation.
      /// </summary>
      /// <value>
      /// <see cref="FolderParams"/> for the <see cref="IDomainObjectFactoryEx"/> or custom filing system or <code>null</code>.
      /// </value>
      /// <remarks>
      /// The most <see cref="IDomainObjectFactory"/> implementations will ignore this field. See the documentation of
      /// <see cref="ObjectFactoryExtensions"/> for the definition of standard Function Charts folders.
      /// </remarks>
      public Object FolderParams { get; set; }

      /// <summary>
      /// Returns the created object after the end of <see cref="IDomainObjectFactory.CreateObject"/>.
      /// </summary>
      public IDomainObject CreatedObject { get; internal set; }

      /// <summary>
      /// Gets or sets the object attribute with the given attribute id.
      /// </summary>
      public Object this[Int32 attributeId]
      {
         // Reading never creates the dictionary. Writing creates it on first use.
         get { return this.GetAttribute(attributeId); }
         set { this.SetAttribute(attributeId, value); }
      }

      /// <summary>
      /// Index of the object. Index may have different meaning depending on context and object type.
      /// For <see cref="OrganizationUnitParams"/> it stands for expected array index.
      /// For <see cref="StatementParams"/> it stands for statement insert index.
      /// </summary>
      public Int32 Index { get; set; } = -1;

      #endregion

      #region Object Overrides

      /// <inheritdoc />
      public override String ToString()
      {
         // Shows the value stored under attribute id 1. String.Format prints an absent value as
         // empty text, e.g. "ObjectParams()".
         return String.Format("{0}({1})", this.GetType().Name, this.GetAttribute(1));
      }

      #endregion

      #region IDomainObject access

      /// <summary>
      /// Gets an object attribute with the given attribute id
      /// </summary>
      /// <param name="attributeId">Attribute id</param>
      /// <returns>Related attribute value</returns>
      public Object GetAttribute(Int32 attributeId)
      {
         // A missing dictionary, a missing key and a stored null all yield null, so callers cannot
         // tell them apart.
         if (this.Attributes == null)
         {
            return null;
         }

         this.Attributes.TryGetValue(attributeId, out var value);

         return value;
      }

      /// <summary>
      /// Sets an object attribute with the given attribute id
      /// </summary>
      /// <param name="attributeId">Attribute id</param>
      /// <param name="value">Attribute value</param>
      public void SetAttribute(Int32 attributeId, Object value)
      {
         if (this.Attributes == null)
         {
            // The dictionary is created lazily. The indexer assignment overwrites any existing
            // value for the id.
            this.Attributes = new Dictionary<Int32, Object>();
         }

         this.Attributes[attributeId] = value;
      }

      /// <summary>
      /// Copies attributes from source domain object
      /// </summary>
      /// <param name="source">Source domain object</param>
      /// <param name="attributeId">Attribute id</param>
      public void CopyAttribute(Int32 attributeId, IDomainObject source)
      {
         // A null source changes nothing. A null attribute on the source is still stored and
         // overwrites any earlier value.
         if (source != null)
         {
            this.SetAttribute(attributeId, source.GetAttribute(attributeId));
         }
      }

      #endregion

      #region ICloneable & Non-public

      /// <summary>
      /// Resets state of created object so that next call to factory creates new object.
      /// </summary> 
      internal virtual void Reset()
      {
         // Only the created object is cleared. The attribute data stays, so the same params can
         // create another object.
         this.CreatedObject = null;
      }

      /// <inheritdoc />
      public virtual Object Clone()
      {
         // MemberwiseClone carries CreatedObject over as is. DeepCopy then separates the mutable
         // data from the source.
         var clone = (ObjectParams)this.MemberwiseClone();
         clone.DeepCopy(this);
         return clone;
      }

      protected static Object TryClone(Object obj)
      {
         // Objects that are not cloneable are returned unchanged, so the original and the copy
         // share them.
         if (obj is ICloneable cloneable)
         {
            return cloneable.Clone();
         }

         return obj;
      }

      private void DeepCopy(ObjectParams source)
      {
         // Assigned unconditionally. In the Clone path this replaces the references shared by
         // MemberwiseClone.
         this.TargetSystemData = TryClone(source.TargetSystemData);
         this.FolderParams = TryClone(source.FolderParams);

         if (source.Attributes != null)
         {
            // The dictionaries are new, but their values are the same object references as in the
            // source.
            this.Attributes = new Dictionary<Int32, Object>(source.Attributes);
         }

         if (source.TargetAttributes != null)
         {
            this.TargetAttributes = new Dictionary<String, Object>(source.TargetAttributes);
         }
      }

      #endregion
   }
}
