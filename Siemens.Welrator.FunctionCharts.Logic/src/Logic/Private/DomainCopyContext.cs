using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Collects the state of one copy or move: the sources and their single source root, the map
    /// from each source to its copy, pending and resolved dependencies, and external references.
    /// </summary>
    internal sealed class DomainCopyContext
    {
        private readonly HookCallContext m_Operation;
        private readonly CopyMoveParams m_CopyMoveParams;
        private readonly AggregateResult m_Result;
        private readonly HashSet<DomainObject> m_Sources;
        private readonly CopyHookContext m_Hook;

        private DomainObject m_DestinationRoot;
        private DomainObject m_SourceRoot;
        private LookupDictionary m_LookupDictionary;
        private List<IExternalReference> m_ExternalReferences;
        private HashSet<object> m_Dependencies;
        private Dictionary<DomainObject, DomainObject> m_ResolvedDependencies;

        public DomainCopyContext(HookCallContext operation, CopyMoveParams copyMoveParams)
        {
            m_Operation = operation;
            m_CopyMoveParams = copyMoveParams;

            m_Result = new AggregateResult();
            m_Sources = new HashSet<DomainObject>();
            m_Hook = new CopyHookContext(copyMoveParams);

            // ExternalReferences stays null unless capturing was requested, so callers must check
            // it for null.
            if (copyMoveParams.CaptureExternalReferences)
            {
                m_ExternalReferences = new List<IExternalReference>();
            }
        }

        public HookCallContext Operation
        {
            get { return m_Operation; }
        }

        public bool IsMove
        {
            get { return m_Operation == HookCallContext.Move; }
        }

        public CopyMoveParams Params
        {
            get { return m_CopyMoveParams; }
        }

        public AggregateResult Result
        {
            get { return m_Result; }
        }

        public bool InSameRoot { get; set; }

        public bool InSameTarget { get; set; }

        public int DestinationIndex { get; set; }

        public List<DomainObject> OrderedSources { get; set; }

        public ICollection<DomainObject> Sources
        {
            get { return m_Sources; }
        }

        public DomainObject SourceRoot
        {
            get { return m_SourceRoot; }
        }

        public DomainObject DestinationRoot
        {
            get { return m_DestinationRoot; }
        }

        public Action PostCopy { get; set; }

        /// <summary>
        /// Null until AddCopy registers a non-null copy. Each read builds a new delegate over the
        /// same dictionary.
        /// </summary>
        public Func<IDomainObject, IDomainObject> CopyLookup
        {
            get
            {
                return m_LookupDictionary == null
                    ? null
                    : new Func<IDomainObject, IDomainObject>(m_LookupDictionary.GetCopy);
            }
        }

        public List<IExternalReference> ExternalReferences
        {
            get { return m_ExternalReferences; }
        }

        public CopyHookContext Hook
        {
            get { return m_Hook; }
        }

        /// <summary>
        /// Throws if no source has been added with a non-null root yet.
        /// </summary>
        public FunctionChartsFrame SourceFrame
        {
            get { return m_SourceRoot.Frame; }
        }

        /// <summary>
        /// Throws before InitDestination has been called.
        /// </summary>
        public FunctionChartsFrame DestinationFrame
        {
            get { return m_DestinationRoot.Frame; }
        }

        public IWorkingContext SourceWorkingContext
        {
            get { return Tools.GetWorkingContext(m_SourceRoot.GetContextCoreObject()); }
        }

        public IWorkingContext DestinationWorkingContext
        {
            get { return Tools.GetWorkingContext(m_DestinationRoot.GetContextCoreObject()); }
        }

        public void InitDestination(DomainObject destinationRoot)
        {
            m_DestinationRoot = destinationRoot;
            m_Hook.CommonParent = destinationRoot;
            // Reset to -1 every time a destination is set.
            DestinationIndex = -1;
        }

        /// <summary>
        /// The first non-null root becomes the source root, and a null root never conflicts. The
        /// source is kept even when TooManySourceRoots is returned. Adding the same source twice
        /// has no effect.
        /// </summary>
        public IEsResult AddSource(DomainObject source, DomainObject sourceRoot)
        {
            m_Sources.Add(source);

            if (m_SourceRoot == null)
            {
                m_SourceRoot = sourceRoot;
            }
            else if (sourceRoot != null && !sourceRoot.Equals(m_SourceRoot))
            {
                return new EsResult(ResultCode.TooManySourceRoots);
            }

            return EsResult.OK;
        }

        public bool ContainsSource(DomainObject source)
        {
            return m_Sources.Contains(source);
        }

        /// <summary>
        /// Stores the map from a source to its copy. If the given parent-object is not null,
        /// it will be registered with the hook-context.
        /// This method is the standard way of handling copies and has the following properties:
        /// The data copy is registered with the lookup-dictionary if it is not null. Null is not permitted as a key.
        /// If a non-null hookParent is given, it defines where the created copy is embedded. The hook parent has to be
        /// a domain object, but may have no corresponding data level object.
        ///
        /// Example usage for a child copy (created in a destination parent):
        /// m_CopyConrext.AddCopy(modifiableSource, modifiableChild, parentCopy);
        /// Example usage if the created copy should not be embedded into a specified parent (e.g. a page):
        /// m_CopyConrext.AddCopy(modifiableSource, pageCopy);
        /// Example usage if the copy should be embedded directly in the destination root (e.g. copying function chart unit):
        /// m_CopyConrext.AddCopy(modifiableSource, modifiableChild, destinationRoot);
        /// </summary>
        /// <param name="source">the source object (null not permitted)</param>
        /// <param name="copy">the copy may be a domain-object or a data-objekt</param>
        /// <param name="hookParent">the destination parent defines where the created copy is embedded</param>
        public void AddCopy(DomainObject source, DomainObject copy, DomainObject hookParent = null)
        {
            if (copy != null)
            {
                if (m_LookupDictionary == null)
                {
                    // Capacity is taken from the sources added so far, so adding sources before
                    // copies sizes the dictionary to fit.
                    m_LookupDictionary = new LookupDictionary(m_Sources.Count);
                }

                // A later copy for the same source replaces the earlier one. A null copy is never
                // put in the lookup.
                m_LookupDictionary[source] = copy;
            }

            if (hookParent != null)
            {
                // The hook entry is added even when copy is null.
                m_Hook.Add(source, copy, hookParent);
            }
        }

        public void AddCopies(IEnumerable<DomainObject> sources, IEnumerable<object> dataCopies,
            DomainObject hookParent = null)
        {
            // A null dataCopies is treated as an empty sequence.
            foreach (var sourceCopyPair in EnumerableHelper.Pair(sources, dataCopies ?? Enumerable.Empty<object>()))
            {
                AddCopy(sourceCopyPair.Key, DomainFactory.Map<DomainObject>(sourceCopyPair.Value, false), hookParent);
            }
        }

        public DomainObject GetCopy(IDomainObject source)
        {
            return m_LookupDictionary == null ? null : m_LookupDictionary.GetCopy(source);
        }

        public void AddDependency(object dependency)
        {
            if (m_Dependencies == null)
            {
                m_Dependencies = new HashSet<object>();
            }

            m_Dependencies.Add(dependency);
        }

        public void AddDependencies(IEnumerable dependencies)
        {
            foreach (var dependency in dependencies)
            {
                AddDependency(dependency);
            }
        }

        public IEnumerable<DomainObject> CollectDependencies()
        {
            // The query is lazy but holds the old set, so clearing the field below does not empty
            // the result. The mapping runs again on every enumeration.
            var result = m_Dependencies != null
                ? m_Dependencies.Select(data => DomainFactory.Map<DomainObject>(data, true))
                : Enumerable.Empty<DomainObject>();

            // Clearing the field means the next call returns only dependencies added after this
            // one.
            m_Dependencies = null;

            return result;
        }

        public void SetResolvedDependency(DomainObject dependency, DomainObject resolved)
        {
            if (m_ResolvedDependencies == null)
            {
                m_ResolvedDependencies = new Dictionary<DomainObject, DomainObject>();
            }

            // A later resolution for the same dependency overwrites the earlier one.
            m_ResolvedDependencies[dependency] = resolved;
        }

        public void SetResolvedDependencies(CopyMoveParams copyMoveParams)
        {
            // Sources and Copies are matched by index, so Copies needs at least Sources.Count
            // entries. Entries that are not DomainObject make the cast throw.
            for (int i = 0; i < copyMoveParams.Sources.Count; i++)
            {
                SetResolvedDependency((DomainObject)copyMoveParams.Sources[i], (DomainObject)copyMoveParams.Copies[i]);
            }
        }

        public DomainObject GetResolvedDependency(DomainObject dependency)
        {
            return Tools.GetValue(m_ResolvedDependencies, dependency);
        }

        public IEnumerable<KeyValuePair<DomainObject, DomainObject>> GetResolvedDependencies()
        {
            // The field is typed as an IEnumerable so that ?? can fall back to an empty sequence
            // when nothing has been resolved.
            IEnumerable<KeyValuePair<DomainObject, DomainObject>> result = m_ResolvedDependencies;
            return result ?? Enumerable.Empty<KeyValuePair<DomainObject, DomainObject>>();
        }

        private sealed class LookupDictionary : PEDictionary<IDomainObject, DomainObject>
        {
            public LookupDictionary(int capacity) : base(capacity)
            {
            }

            public DomainObject GetCopy(IDomainObject source)
            {
                // A null source returns null and is never used as a key.
                if (source == null)
                {
                    return null;
                }

                DomainObject value;
                // When the source has no copy, TryGetValue leaves value null.
                TryGetValue(source, out value);
                return value;
            }
        }
    }
}
