/*
 * Exposes named custom attributes as name/value pairs plus their names; values are read one at a
 * time, and checked or written one at a time or in bulk, with each check, write or clear returning
 * an IEsResult, optionally with target-system data.
 */
namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Welrator.ES.ErrorHandling;

   /// <summary>
   /// Provides access to a set of named custom attributes.
   /// </summary>
   public interface ICustomAttributeSet : IEnumerable<KeyValuePair<String, Object>>
   {
      /// <summary>
      /// Gets the names of the attributes.
      /// </summary>
      ICollection<String> Names { get; }

      Object GetAttribute(String name);

      IEsResult ValidateValue(String name, Object value);

      IEsResult ValidateValue(String name, Object value, Object targetSystemData);

      IEsResult SetAttribute(String name, Object value);

      IEsResult SetAttribute(String name, Object value, Object targetSystemData);

      /// <summary>
      /// The bulk counterparts take a dictionary keyed by attribute name, the same keys the
      /// enumerated pairs carry.
      /// </summary>
      IEsResult ValidateValues(IDictionary<String, Object> attributes);

      IEsResult ValidateValues(IDictionary<String, Object> attributes, Object targetSystemData);

      IEsResult SetAttributes(IDictionary<String, Object> attributes);

      IEsResult SetAttributes(IDictionary<String, Object> attributes, Object targetSystemData);

      IEsResult Clear();

      IBinaryData CreateBinaryData();
   }
}
