using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Framework;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Base class for objects that are parents to a list of I/O variables
    /// </summary>
    internal abstract class IOVariableParentBuilder : DomainBuilder
    {
        private List<DomainBuilder> m_IOVariables;

        protected IOVariableParentBuilder(
            ObjectParams objectParams,
            DomainObject parent,
            int aggregationId,
            AttributeMode mode)
            : base(objectParams, parent, aggregationId, mode)
        {
        }

        public override IList<DomainBuilder> GetLinkedBuilders(DomainObject obj, int relationId)
        {
            // Matches the aggregation id 502 given to each variable builder in CreateIOVariables.
            // Returns null if no variables were created.
            if (relationId == 502)
            {
                // Returning this list ensures that the I/O variables are persisted as well
                return m_IOVariables;
            }
            return base.GetLinkedBuilders(obj, relationId);
        }

        protected override IEsResult PostPersist()
        {
            if (m_IOVariables != null)
            {
                foreach (DomainBuilder b in m_IOVariables)
                {
                    // Stops at the first failure, so later variables stay unpersisted and
                    // base.PostPersist is skipped.
                    IEsResult result = b.Persist(null);
                    if (!EsResultHelper.IsNullOrOK(result))
                    {
                        return result;
                    }
                }
            }
            return base.PostPersist();
        }

        /// <summary>
        /// Creates the variable builders and their domain objects. The builders are evaluated but not persisted.
        /// </summary>
        protected IEsResult CreateIOVariables(IEnumerable<ObjectParams> members, DomainObject parent, CreateHookContext hookContext)
        {
            // A null member list returns OK and leaves any existing variables unchanged.
            if (members != null)
            {
                // First create what we need in memory
                List<DomainBuilder> builders = new List<DomainBuilder>();
                IEsResult result;

                // Keep track of used names to check for duplicates
                HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Create domain objects and Attributable
                foreach (ObjectParams child in members)
                {
                    IOVariable.Builder builder = new IOVariable.Builder(
                        child, parent, 502, AttributeMode.InitNested);
                    result = builder.CreateDomainObject(hookContext);
                    if (!EsResultHelper.IsNullOrOK(result))
                    {
                        return result;
                    }

                    result = AddName(builder.DomainObject, names);
                    if (!result.IsOK)
                    {
                        return result;
                    }

                    builders.Add(builder);
                }

                // Resolve references
                result = DomainHelper.EvaluateSequence(parent, builders);
                if (!result.IsOK)
                {
                    return result;
                }

                // Assigned only after every variable is created, named and evaluated, so a failure
                // leaves the previous list (or null) in place and nothing half-built gets
                // persisted.
                m_IOVariables = builders;
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Adds I/O variable names to the list of used names
        /// </summary>
        /// <returns>Returns NAME_ALREADY_USED if there are name conflicts in the I/O variable list. The name list may be modified on failure!</returns>
        private static IEsResult AddName(DomainObject ioVariable, HashSet<string> names)
        {
            string name = (string)ioVariable.GetAttribute(1);
            // Returns before touching the set, so any number of unnamed variables is allowed and
            // their array members are not checked.
            if (name == null)
            {
                // No name (for function block parameters)
                return EsResult.OK;
            }

            // IEC conform check for duplicate names
            if (!names.Add(name))
            {
                return new EsResult(ResultCode.NAME_ALREADY_USED, name);
            }

            // Array member names go into the same set as variable names, so a member clashing with
            // a variable fails whichever of the two comes first.
            int arraySize = (int)ioVariable.GetAttribute(23001);
            if (arraySize > 0)
            {
                // Check whether an array member would have the same name as another variable
                int memberCount = (int)ioVariable.GetAttribute(23002);
                int numDigits = (int)ioVariable.GetAttribute(23003);
                // Member indices run from 1 to memberCount inclusive. A count of zero or less adds
                // no names.
                for (int i = 1; i <= memberCount; ++i)
                {
                    string memberName = VariableMember.GenerateName(name, i, numDigits);
                    if (!names.Add(memberName))
                    {
                        return new EsResult(ResultCode.NAME_ALREADY_USED, memberName);
                    }
                }
            }

            return EsResult.OK;
        }
    }
}
