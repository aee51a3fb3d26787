/*
 * Finds and creates the programs, function blocks and functions of a resource, and keeps its
 * statement list sorted by kind. Lookups turn browsable type ids into core type ids through
 * GetNameServiceTypeIds and then search by name. GetChildBuilder sends programs and inclusions to
 * the statements relation 503, and function blocks and functions to the organization units
 * relation 4501. The static GetSectionPos overloads give each organization unit kind a section
 * number. Both ordered relations use these numbers through ProgramSequenceRelationBase to choose
 * insert positions and to reject previews whose sections run backwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
   internal sealed class Declarations : DomainObject
   {
       #region Construction

       public Declarations()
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
       /// Searches a child domain object by its type and id.
       /// Supports the child types <i>Program (Cfc) (6)</i>, <i>Program (Sfc) (6)</i>,
       /// <i> FunctionBlockData (7)</i> and <i> FunctionData (8)</i>.
       /// </summary>
       /// <param name="typeIds">types and their subtypes. If it is <i>null</i> all are possible</param>
       /// <param name="id">The id of the domain object (name as <i>string</i> value).
       /// It must not be <i>null</i> otherwise nothing is found.</param>
       /// <returns> The found object (<i>Program</i>, <i>FunctionBlock</i> or <i>Function</i>)
       /// or <i>null</i> if the object is not found.</returns>
       protected override IDomainObject LookupChild(int[] typeIds, Object id)
       {
           // Any id that is not a string is passed on as a null name. The type filter is first
           // widened into core type ids, so a null filter searches Cfc and Sfc programs, function
           // blocks and functions.
           ICoreObject core = Tools.LookupObject(CoreObject, GetNameServiceTypeIds(typeIds),
                                                 "Siemens.Automation.ObjectFrame.ICoreAttributes", "Name", id as string);
           // Maps the found core object to its OrganizationUnit domain object.
           return DomainFactory.Map<OrganizationUnit>(core, false);
       }
       #endregion

       #region Public Methods

       public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
       {
           switch (objectParams.TypeId)
           {
               case (int)BrowsableObjects.Program:
               {
                    // A new program is not added directly. Its parameters are wrapped as the
                    // AssociatedObject of a statement, and a ProgramInclusion is built in relation
                    // 503, which is this class's StatementsRelation.
                    StatementParams statParam = new StatementParams();
                    statParam.AssociatedObject = objectParams;
                    return new ProgramInclusion.Builder(statParam, this, 503);
               }
               case (int)BrowsableObjects.FunctionBlock:
                   // Function blocks and functions go to relation 4501, OrganizationUnitsRelation,
                   // which stores them in the resource's core organization units.
                   return new FunctionBlock.Builder(objectParams, this, 4501);

               case (int)BrowsableObjects.Function:
                   return new Function.Builder(objectParams, this, 4501);

               // These already describe an inclusion, so their parameters are used without
               // wrapping.
               case (int)BrowsableObjects.CfcInLibrary: // ProgramInclusion
               case (int)BrowsableObjects.ProgramInclusion:
                   return new ProgramInclusion.Builder(objectParams, this, 503);

               default:
                   return base.GetChildBuilder(objectParams);
           }
       }

       /// <summary>
       /// Searches a function block or function with the given name under the given resource or station.
       /// </summary>
       /// <param name="resource">resource or station to start searching below</param>
       /// <param name="name">name to search for</param>
       /// <returns>the found core object or null</returns>
       public static ICoreObject LookupBlockType(ICoreObject resource, String name)
       {
           // Searches by name only among function block and function core types below the given
           // object; programs are not considered.
           return Tools.LookupObject(resource, new[] {FunctionBlockData2.TypeId, FunctionData2.TypeId},
               "Siemens.Automation.ObjectFrame.ICoreAttributes", "Name", name);
       }

       #endregion

       #region Private Methods

       /// <summary>
       /// Maps a kind to its sorting section: FB 0, FC 2 and every other kind 1, giving the order
       /// FB, OB, FC. For example, a list FB, OB, FC yields sections 0, 1, 2.
       /// </summary>
       public static int GetSectionPos(OrgUnitKind kind)
       {
           switch (kind)
           {
               case OrgUnitKind.FB:
                   return 0;
               case OrgUnitKind.FC:
                   return 2;
               default:
                   return 1;
           }
       }

       public static int GetSectionPos(IDomainObject program)
       {
           // The OrgUnitKind attribute must hold an OrgUnitKind value for this cast to succeed.
           OrgUnitKind kind = (OrgUnitKind)program.GetAttribute(DomainObjectIds.Program.Attributes.OrgUnitKind);
           return GetSectionPos(kind);
       }

       public static int FindSection(IList<IDomainObject> orderedPrograms, int sectionPos)
       {
           // Passes GetSectionPos as the section key, so the helper can locate sectionPos in the
           // ordered program list.
           return DomainHelper.FindSection(orderedPrograms, sectionPos, GetSectionPos);
       }

       private static TypeId[] GetNameServiceTypeIds(int[] typeIds)
       {
           // A null filter means every supported type.
           if (typeIds == null)
           {
               return new[] { CoreModel.ProgramCfcData.TypeId, CoreModel.ProgramSfcData.TypeId, FunctionBlockData2.TypeId, FunctionData2.TypeId };
           }
           List<TypeId> result = new List<TypeId>(typeIds.Length);
           foreach (int typeId in typeIds)
           {
               switch (typeId)
               {
                   // OrganizationUnit anywhere in the filter returns the full set at once and
                   // drops any types collected so far.
                   case (int)BrowsableObjects.OrganizationUnit:
                       return new[] { CoreModel.ProgramCfcData.TypeId, CoreModel.ProgramSfcData.TypeId, FunctionBlockData2.TypeId, FunctionData2.TypeId };
                   case (int)BrowsableObjects.Program:
                       // A program may be of either kind, so both the Cfc and the Sfc program
                       // types are searched.
                       result.Add(CoreModel.ProgramCfcData.TypeId);
                       result.Add(CoreModel.ProgramSfcData.TypeId);
                       continue;
                   case (int)BrowsableObjects.FunctionBlock:
                       result.Add(FunctionBlockData2.TypeId);
                       continue;
                   case (int)BrowsableObjects.Function:
                       // Function leaves the switch and is added by the line after it; every other
                       // case skips that line with continue.
                       break;
                   default:
                       // Unknown ids are ignored, so a filter holding only unknown ids yields an
                       // empty array. Repeated ids add repeated types, e.g. {Program, Program}
                       // gives four entries.
                       continue;
               }
               result.Add(FunctionData2.TypeId);
           }
           return result.ToArray();
       }
       #endregion


       #region Private Relations
       /// <summary>
       /// Base for relations which guarantee a certain sorting of the organization unit bodies
       /// (1. FB, 2. OB, 3. FC).
       /// </summary>
       private abstract class ProgramSequenceRelationBase : DomainRelation
       {
           public override AccessArea Area
           {
               get { return AccessArea.HwConfig; }
           }

           public override int SequenceId
           {
               // Both derived relations report 4502, the id of OrderedProgramsRelation, as their
               // shared sequence.
               get { return 4502; }
           }

           public override int GetInsertIndex(DomainObject obj, IDomainObjectCollection collection, IDomainObject newObject)
           {
               // Looks up the start of the section after the new object's own, so the object lands
               // behind the members of its section. For example, a new FC (section 2) is placed by
               // searching for section 3.
               return DomainHelper.FindSection(collection, GetSectionPos(newObject) + 1, GetSectionPos);
           }

           public override IEsResult CanInsert(DomainObject obj, IEnumerable<IDomainObject> preview, int count)
           {
               // Walks the preview in order and fails on the first object whose section is lower
               // than the one before it, naming that object. For example, FB, FC, OB fails at OB
               // (1 after 2). Equal sections may follow each other, an empty preview passes, and
               // count is not checked.
               int previous = 0;
               foreach(IDomainObject current in preview)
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

           protected abstract int GetSectionPos(IDomainObject obj);
       }

       /// <summary>
       /// The <c>Statements</c> relation class
       /// of the <c>Organization unit body</c> domain type.
       /// </summary>
       [DomainMeta.Implements(503)]
       private sealed class StatementsRelation : ProgramSequenceRelationBase
       {
           public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
           {
               return new CoreRelationAccess(ResourceData2.Statements, MicroModel.ResourceData.Relations.Statements, 0);
           }

           protected override int GetSectionPos(IDomainObject obj)
           {
               // Statements are inclusions, so their section comes from the program they refer to.
               IDomainObject program = obj.GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram);
               // An inclusion without a linked program is sorted by the section of the enum's zero
               // value.
               return program == null ? Declarations.GetSectionPos(default(OrgUnitKind)) : Declarations.GetSectionPos(program);
           }
       }
       #endregion

       #region Sequences

       /// <summary>
       /// The <c>OrganizationUnits (static member)</c> sequence class
       /// of the <c>OrganizationUnits (subnode)</c> domain type.
       /// </summary>
       [DomainMeta.Implements(4501)]
       private sealed class OrganizationUnitsRelation : DomainRelation
       {
           public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
           {
               // Stores the function blocks and functions that GetChildBuilder creates through
               // aggregation 4501.
               return new CoreRelationAccess(ResourceData2.OrganizationUnits);
           }
       }

       [DomainMeta.Implements(4502)]
       private sealed class OrderedProgramsRelation : ProgramSequenceRelationBase
       {
           public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
           {
               // Reads the same statements relation as StatementsRelation, but through the micro
               // model.
               return new MicroRelationAccess(MicroModel.ResourceData.Relations.Statements);
           }

           protected override int GetSectionPos(IDomainObject obj)
           {
               // Here the linked objects are the programs themselves, so their own kind gives the
               // section.
               return Declarations.GetSectionPos(obj);
           }

           public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
           {
               ICoreObject core = obj.CoreObject;
               if (core == null)
               {
                   // Without a core object there is nothing to list.
                   return null;
               }
               // Lists programs indirectly: each statement of the resource is followed through its
               // ProgramInclusionData.Program link.
               return new IndirectDomainCollection(obj, ResourceData2.Statements, ProgramInclusionData.Program, kind);
           }
       }
       #endregion
   }
}
