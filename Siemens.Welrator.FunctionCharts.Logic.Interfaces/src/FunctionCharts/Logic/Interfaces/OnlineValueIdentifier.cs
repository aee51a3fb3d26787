namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Linq;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Allows to access symbol of a calue. Takes an optional SubIdentifier that applies to the value of the symbol.
   /// </summary>
   public readonly struct OnlineValueIdentifier : IServiceProvider
   {
      #region Constructors

      /// <summary>
      /// Creates a new instance of the <see cref="OnlineValueIdentifier" /> struct.
      /// </summary>
      /// <param name="domainObject">The ES domain object which monitoring symbol shall be returned.</param>
      public OnlineValueIdentifier(IDomainObject domainObject)
      {
         this.DomainObject = domainObject;
         // A struct constructor must assign every auto-property, so SubIdentifier is set to null
         // explicitly.
         this.SubIdentifier = null;
      }

      /// <summary>
      /// Creates a new instance of the <see cref="OnlineValueIdentifier" /> struct.
      /// </summary>
      /// <param name="domainObject">The ES domain object which monitoring access shall be returned.</param>
      /// <param name="subIdentifier">A sub-identifier that applies to a value.</param>
      public OnlineValueIdentifier(IDomainObject domainObject, Object subIdentifier)
      {
         this.DomainObject = domainObject;
         this.SubIdentifier = subIdentifier;
      }
      #endregion

      #region Object Overrides

      /// <inheritdoc />
      public override Boolean Equals(Object obj)
      {
         if (obj is OnlineValueIdentifier other)
         {
            // Object.Equals handles nulls, so two identifiers whose parts are both null compare
            // equal.
            return (Object.Equals (other.DomainObject, this.DomainObject)) &&
                   (Object.Equals (other.SubIdentifier, this.SubIdentifier));
         }

         return false;
      }

      /// <inheritdoc />
      public override Int32 GetHashCode()
      {
         // The lifted XOR is null when either part is null, and such identifiers hash to 0. This
         // includes every instance from the single-argument constructor. Equal instances still
         // hash alike.
         return (this.DomainObject?.GetHashCode() ^ this.SubIdentifier?.GetHashCode()) ?? 0;
      }

      /// <inheritdoc />
      public override String ToString()
      {
         return String.Format("{0}({1} {2})", this.GetType().Name, this.DomainObject, this.SubIdentifier);
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the ES domain object for which a read or write value shall be accessed.
      /// </summary>
      public IDomainObject DomainObject  { get; }

      /// <summary>
      /// Gets the additional information given by the caller.
      /// </summary>
      /// <remarks>The <see cref="SubIdentifierAttribute"/> of a related member will be used to determine the value type.
      /// </remarks>
      public Object SubIdentifier  { get; }

      #endregion

      #region Public Methods

      /// <summary>
      /// Returns the expected <see cref="Type" /> of a value of a <see cref="DomainObject" />.
      /// </summary>
      public Type GetValueType()
      {
         // Only enum sub-identifiers carry a value type. A null sub-identifier or any non-enum
         // type means String.
         var enumType = this.SubIdentifier?.GetType();

         if (enumType == null || !enumType.IsEnum)
         {
            return typeof(String);
         }

         // Use text value of enum to get the SubIdentifierAttribute because
         // the enum value itself may be mapped to a different value.
         var subIdentifierAttribute = GetSubIdentifierAttribute(enumType, this.SubIdentifier.ToString());

         // An enum member without a SubIdentifierAttribute also falls back to String.
         return subIdentifierAttribute?.ValueType ?? typeof (String);
      }

      /// <inheritdoc />
      public Object GetService(Type serviceType)
      {
         // Services come from the domain object. Without a domain object, every request yields
         // null.
         return this.DomainObject?.GetService(serviceType);
      }
      #endregion

      #region Non-public

      /// <summary>
      /// Gets the SubIdentifierAttribute related to the given enum-identifier 
      /// </summary>
      /// <param name="enumType">Identifier type.</param>
      /// <param name="subIdentifierName">Name of the identifier member.</param>
      /// <returns>SubIdentifierAttribute related to the given member or <code>null</code> if no custom attribute is found.</returns>
      internal static SubIdentifierAttribute GetSubIdentifierAttribute(Type enumType, String subIdentifierName)
      {
         // The name must be a declared enum member, because the first matching member is taken.
         // AllowMultiple = false leaves at most one attribute, so SingleOrDefault returns it or
         // null.
         return (SubIdentifierAttribute)enumType.GetMember(subIdentifierName)[0].
            GetCustomAttributes(typeof(SubIdentifierAttribute), false).
            SingleOrDefault();
      }

      #endregion
   }
}
