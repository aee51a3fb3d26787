namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Welrator.ES.ErrorHandling;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Parameters of a delete operation.
   /// </summary>
   public class DeletionParams
   {
      public object TargetSystemData { get; set; }

      public object FolderParams { get; set; }

      public bool EnableProgress { get; set; }

      /// <summary>Named arguments for the hooks and handlers of the operation.</summary>
      public IDictionary<string, object> Arguments => ArgumentsInternal ?? (ArgumentsInternal = new Dictionary<string, object>());

      internal IDictionary<string, object> ArgumentsInternal { get; set; }

      /// <summary>The argument of the given name, or the default of T if it is missing or of another type.</summary>
      public T GetArgument<T>(string name)
      {
         object value = null;
         return ArgumentsInternal != null && ArgumentsInternal.TryGetValue(name, out value) && value is T ? (T)value : default(T);
      }
   }

   /// <summary>
   /// Parameters and results of a copy or move of <see cref="Sources"/> into <see cref="Destination"/>.
   /// </summary>
   public class CopyMoveParams
   {
      public CopyMoveParams()
      {
         Sources = new List<IDomainObject>();
      }

      /// <param name="destinationIndex">The insert position in the destination, -1 for the end.</param>
      public CopyMoveParams(IList<IDomainObject> sources, IDomainObject destination, int destinationIndex)
      {
         Sources = sources;
         Destination = destination;
         DestinationIndex = destinationIndex;
      }

      public IList<IDomainObject> Sources { get; }

      public IDomainObject Destination { get; set; }

      public int DestinationIndex { get; set; } = -1;

      public CopyMoveConflictBehavior ConflictBehavior { get; set; }

      public object TargetSystemData { get; set; }

      public object FolderParams { get; set; }

      public bool EnableProgress { get; set; }

      /// <summary>Whether the references to objects outside the copied set are returned in <see cref="ExternalReferences"/>.</summary>
      public bool CaptureExternalReferences { get; set; }

      public IDictionary<string, object> Arguments => ArgumentsInternal ?? (ArgumentsInternal = new Dictionary<string, object>());

      internal IDictionary<string, object> ArgumentsInternal { get; set; }

      public T GetArgument<T>(string name)
      {
         object value = null;
         return ArgumentsInternal != null && ArgumentsInternal.TryGetValue(name, out value) && value is T ? (T)value : default(T);
      }

      /// <summary>The argument of the given name (null if missing); setting it adds or replaces it.</summary>
      public object this[string name]
      {
         get { return GetArgument<object>(name); }
         set { Arguments[name] = value; }
      }

      /// <summary>Whether a copy was executed, so that <see cref="Copies"/> holds its copies.</summary>
      public bool CopyExecuted => Copies != null;

      /// <summary>The copy of a copied object, or null.</summary>
      public IDomainObject GetCopy(IDomainObject original)
      {
         return CopyLookup?.Invoke(original);
      }

      /// <summary>The copies, aligned by index with <see cref="Sources"/>.</summary>
      public IList<IDomainObject> Copies { get; internal set; }

      /// <summary>Maps a copied object to its copy.</summary>
      public Func<IDomainObject, IDomainObject> CopyLookup { get; internal set; }

      public IList<IExternalReference> ExternalReferences { get; internal set; }

      public IList<IEsResult> Results { get; internal set; }
   }
}
