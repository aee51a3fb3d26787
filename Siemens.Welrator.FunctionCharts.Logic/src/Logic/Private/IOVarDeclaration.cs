/*
 * Holds the IO variables of a parent and keeps them sorted by section: inputs, then outputs, then
 * in-outs and statics. LookupChild finds members by trimmed name or by variable kind, and
 * GetChildBuilder creates IO variables in relation 502. The GetSectionPos overloads feed
 * MembersRelation, which computes insert positions and rejects previews that break the section
 * order or exceed 1000 items. IOVariablesRelation exposes the same data under id 22501.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UserProjectManagement.BL.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class IOVarDeclaration : ParentDependentObject
    {

        #region Construction

        public IOVarDeclaration()
        {
        }

        #endregion

        #region Properties

        public override byte CommonObjectIdType
        {
            get { return 1; }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// A string id matches the trimmed name. A VariableKind id returns the first member whose
        /// attribute 23 equals it. Any other id, or a type filter without IOVariable, finds
        /// nothing.
        /// </summary>
        protected override IDomainObject LookupChild(int[] typeIds, Object id)
        {
            if (typeIds == null || Array.IndexOf(typeIds, (int)BrowsableObjects.IOVariable) >= 0)
            {
                Condition condition = null;
                string name;
                if ((name = id as string) != null)
                {
                    // Leading and trailing spaces of the requested name are ignored.
                    condition = new ValueCondition(DomainObjectIds.Common.Attributes.Name, Comparison.Equal, name.Trim());
                }
                else if (id is VariableKind)
                {
                    condition = new ValueCondition(23, Comparison.Equal, id);
                }
                if (condition != null)
                {
                    // Returns the first member of the Members relation that matches the condition.
                    IDomainObject variable = DomainObjectTools.GetFirstLinkedObject(this, DomainObjectIds.VarDeclaration.Relations.Members, condition);
                    if (variable != null)
                    {
                        return variable;
                    }
                }
            }
            return null;
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            int objectType = objectParams.TypeId;

            if (objectType == (int)BrowsableObjects.IOVariable)
            {
                // Only IOVariable is built here, in relation 502 with attribute mode Init; other
                // types go to the base.
                return new IOVariable.Builder(objectParams, this, 502, AttributeMode.Init);
            }

            return base.GetChildBuilder(objectParams);
        }

        public static int GetSectionPos(SectionType section)
        {
            // Input is 1, Output is 2, and InOut and Static are both 3, so those two may
            // interleave. Any other section gives -1.
            switch (section)
            {
                case SectionType.Input:
                    return 1;
                case SectionType.Output:
                    return 2;
                case SectionType.InOut:
                case SectionType.Static:
                    return 3;
                default:
                    return -1;
            }
        }

        public static int GetSectionPos(IDomainObject ioVariable)
        {
            // The SectionType attribute must hold a SectionType value for this cast to succeed.
            SectionType section = (SectionType)ioVariable.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType);
            return GetSectionPos(section);
        }

        public static int FindSection(IList<IDomainObject> ioVariables, int sectionPos)
        {
            // Uses GetSectionPos as the key that places each variable in a section.
            return DomainHelper.FindSection(ioVariables, sectionPos, GetSectionPos);
        }
        #endregion

        #region Private Relations
        /// <summary>
        /// The <c>IO variable declaration members</c> relation class
        /// of the <c>IO variable declaration</c> domain type.
        /// </summary>
        [DomainMeta.Implements(502)]
        class MembersRelation : DomainRelation
        {
            public override int SequenceId
            {
                // The relation is its own sequence.
                get { return 502; }
            }

            public override int GetInsertIndex(DomainObject obj, IDomainObjectCollection collection, IDomainObject newObject)
            {
                // Searches for the next section, so the new variable follows the members of its
                // own section. For example, an output (2) searches for section 3, and a variable
                // with section -1 searches for 0.
                return FindSection(collection, GetSectionPos(newObject) + 1);
            }

            public override IEsResult CanInsert(DomainObject obj, IEnumerable<IDomainObject> preview, int count)
            {
                // The size limit is checked on count alone, before the order.
                if (count > 1000)
                {
                    return EsResult.InvalidArgument("Too many IOVariables");
                }

                // Starting from 0 means any object with section -1 fails at once. Otherwise the
                // first object whose section drops below its predecessor's is reported by name,
                // e.g. Input, Output, Input fails at the second Input.
                int previous = 0;
                foreach (IDomainObject current in preview)
                {
                    int currentSection = GetSectionPos(current);
                    if (currentSection < previous)
                    {
                        return new EsResult(ResultCode.KACH_ILLEGAL_INSERT_POSITION, new object[] { BrowsableHelper.GetName(current) });
                    }
                    previous = currentSection;
                }
                return EsResult.OK;
            }
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The data lives in the parent's IOVariables relation in the micro model.
                return new MicroRelationAccess(MicroModel.IOVariableParentData.Relations.IOVariables);
            }
        }
        /// <summary>
        /// The <c>IO variables</c> relation class
        /// of the <c>IO variable declaration</c> domain type.
        /// </summary>
        [DomainMeta.Implements(22501)]
        private sealed class IOVariablesRelation : MembersRelation
        {
            /// <summary>
            /// Id 22501 shares the sequence, insert and check logic of MembersRelation and is
            /// declared an alias of 502.
            /// </summary>
            public override int IsAliasOf
            {
                get { return 502; }
            }
        }
        #endregion
    }
}
