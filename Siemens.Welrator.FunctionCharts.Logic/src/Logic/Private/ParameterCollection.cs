/*
 * Exposes the parameter micro objects of an anchor as VariableMember domain objects, each paired
 * with the IO variable it belongs to. Create picks the micro collection by kind: for Exact, the
 * linked Parameters minus deleted ones; otherwise the result of TryGetLinkedObjects, where null
 * makes Create return null. Enumeration walks the parameters in order while stepping through the
 * IO parent's IO variables, using ParameterInfo read from the anchor to know how many parameters
 * each IO variable owns. Children are cached in the factory cache by micro id, so enumeration and
 * indexed access share one VariableMember per parameter.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.FunctionCharts.MicroModel;
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ParameterCollection : MicroDomainCollection
    {
        #region Public Static

        public static ParameterCollection Create(DomainObject anchor, IMicroObject ioParent,
                                                 DomainCollectionKind kind, bool persistedOnly = false)
        {
            // The micro object comes from anchor.RawData and is used without a null test.
            IMicroObject microObject = DataHelper.ToMicroObject(anchor.RawData);

            IMicroObjectCollection microCollection = (kind == DomainCollectionKind.Exact ?
                microObject.GetLinkedObjects(
                    ParameterParentData.Relations.Parameters, MicroCollectionOptions.SkipDeleted) :
                microObject.TryGetLinkedObjects(ParameterParentData.Relations.Parameters));

            if (microCollection == null)
            {
                return null;
            }

            return new ParameterCollection(anchor, microCollection, ioParent, kind, persistedOnly);
        }

        #endregion

        #region Private Construction

        private ParameterCollection(DomainObject anchor, IMicroObjectCollection parameters,
                                    IMicroObject ioParent, DomainCollectionKind kind,
                                    bool persistedOnly) :
            base(anchor, parameters, kind)
        {
            m_IOParent = ioParent;
            m_PersistedOnly = persistedOnly;
        }

        #endregion

        #region Protected Overrides

        protected override bool IndexedSource
        {
            // With persistedOnly, enumeration skips deleted parameters, so positions stop matching
            // MicroCollection indexes and the source is reported as not indexed.
            get { return !m_PersistedOnly; }
        }

        protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
        {
            using (IMicroObjectCollection ioVariables = m_IOParent.GetLinkedObjects(
                       IOVariableParentData.Relations.IOVariables))
            {
                // ParameterInfo holds entries, each naming an IO index and an instance count, and
                // the loop consumes them in order.
                ParameterInfo info = ParameterInfo.Read(m_Anchor.MicroObject);

                IOVariable ioVariable = null;
                int ioIndex = -1;
                int entry = 0;
                int number = 0;
                int maxNumber = 0;

                foreach (IMicroObject microParameter in MicroCollection)
                {
                    // When the count for the current IO variable is used up, the next one is
                    // taken. With entries (IO 0, count 2) and (IO 2, count 1), parameters A and B
                    // get IO variable 0 as numbers 1 and 2. C moves to IO 1, which does not match
                    // the entry's IO 2, so it gets number 0. D moves to IO 2, which matches, and
                    // gets number 1.
                    if (++number > maxNumber)
                    {
                        ioVariable = DomainFactory.Map<IOVariable>(ioVariables[++ioIndex], true);

                        if (info.IsValidEntry(entry) && info.GetIOIndex(entry) == ioIndex)
                        {
                            number = 1;
                            maxNumber = info.GetInstanceCount(entry);
                            entry = ParameterInfo.NextEntry(entry);
                        }
                        else
                        {
                            number = maxNumber = 0;
                        }
                    }

                    // The skip comes after the IO bookkeeping, so deleted parameters still use up
                    // their slot and later parameters stay aligned with their IO variables.
                    if (m_PersistedOnly && microParameter.IsDeleted)
                    {
                        continue;
                    }

                    MicroObjectId   id = microParameter.Id;
                    // A cached child is reused as it is; ioVariable and number only apply when the
                    // child is created here.
                    VariableMember child = m_Anchor.Factory.Cache.Lookup(id) as VariableMember;

                    if (child == null)
                    {
                        child = new VariableMember(ioVariable, number);
                        // Passes -1 as index, while GetSource passes the real collection index.
                        child.ApplyData(null, microParameter, m_Anchor, -1);
                        m_Anchor.Factory.Cache.Add(id, child);
                    }

                    if (filter == null || filter.IsMatch(child))
                    {
                        yield return child;
                    }
                }
            }
        }

        protected override IDomainObject GetSource(int index)
        {
            IMicroObject microParameter = MicroCollection[index];
            MicroObjectId   id = microParameter.Id;
            VariableMember child = m_Anchor.Factory.Cache.Lookup(id) as VariableMember;

            if (child == null)
            {
                // Built without IO variable or number, unlike enumeration. Whichever path creates
                // a parameter's child first decides how it is built, since the other path then
                // finds it in the cache.
                child = new VariableMember();
                child.ApplyData(null, microParameter, m_Anchor, index);
                m_Anchor.Factory.Cache.Add(id, child);
            }

            return child;
        }

        protected override int GetSourceIndex(IDomainObject obj)
        {
            DomainObject domainObject = obj as DomainObject;
            // Objects that are not DomainObject, or whose raw data is not a micro object, are
            // looked up as null.
            IMicroObject microObject = (domainObject != null) ?
                domainObject.RawData as IMicroObject : null;
            return MicroCollection.IndexOf(microObject);
        }

        #endregion

        #region Private Fields

        private readonly IMicroObject m_IOParent;
        private readonly bool m_PersistedOnly;

        #endregion
    }
}
