/*
 * Creates a program variable, or reuses an existing one with the same name. The link searched on
 * the parent depends on whether the parent is a function block frame. A child whose name equals
 * the master's name is wrapped in a smart pointer; otherwise IOVariableParams are filled by
 * AddAttributes and passed to Create. SetSpecialAttributes, overriding the base hook, turns the
 * textual DataType attribute into parsed type, bounds, subrange and member data before the
 * remaining attributes go to the base class.
 */
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
    class ProgramVariableCreator : DomainObjectCreator
    {
        private const int FunctionBlockFrameType = 23;
        private const int RefFrameVariable = 502;
        private const int RefBodyLocalVariable = 22501;

        private const int DataTypeAttribute = 9;
        private const int DataTypeBoundsAttribute = 10;
        private const int DataTypeSubrangeAttribute = 21;

        protected override bool CreateObjectInternal(AutomationDomainObject parent,
                                                     IAutomationEnvironment environment,
                                                     AdapterType adapter,
                                                     IAutomationObject master,
                                                     AutomationObjectBase targetPredecessor,
                                                     string specializedTypeName,
                                                     ProjectManager projectManager,
                                                     ProjectManager.ProjectHandle project,
                                                     int folderIndex,
                                                     out AutomationObjectSmartPointer createdObject)
        {
            IDomainObject domainObject = null;

            createdObject = new AutomationObjectSmartPointer();

            // Only the early false returns keep this pointer; the reuse and Create paths replace
            // it.
            createdObject.AddressType = 0;

            // Check whether it already exists
            string localVariable;
            if (master.GetObjectName(environment, out localVariable) != ResultCode.Success)
                return false;

            // Frames list their variables under RefFrameVariable. Any other parent is searched
            // under RefBodyLocalVariable.
            int referenceType;
            if (DomainObjectTools.IsTypeOf(parent.DomainObject, FunctionBlockFrameType))
                referenceType = RefFrameVariable;
            else
                referenceType = RefBodyLocalVariable;

            using (IDomainObjectCollection children = parent.DomainObject.GetLinkedObjects(referenceType))
            {
                if (children != null)
                    foreach (IDomainObject child in children)
                    {
                        // A child with an empty name also matches a master named "Array[*]", so
                        // such a master reuses that child.
                        if (child.Name == localVariable || (child.Name == "" && localVariable == "Array[*]"))
                        {
                            domainObject = child;
                            break;
                        }
                    }
            }

            if (domainObject == null)
            {
                List<ObjectParams> objectParamsList = new List<ObjectParams>();

                IOVariableParams parameters = new IOVariableParams();

                // The object type for the new variable is looked up by the adapter's id in the
                // function-charts frame of the parent's working context.
                IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
                IDomainObjectType objectType = frame.GetObjectType(adapter.Id);

                // A false result from AddAttributes stops creation before Create is called.
                if (!AddAttributes(environment, parent, master, objectType, parameters, adapter))
                    return false;

                objectParamsList.Add(parameters);

                return Create(parent, ref objectParamsList, projectManager, project, adapter, out createdObject);
            }
            else
            {
                createdObject = projectManager.ContextObjects.CreateSmartPointer(domainObject, adapter.Name, adapter.SpecializedType, parent.Handle, project);
                return true;
            }
        }

        /// <summary>
        /// Handles only the first DataType attribute. It is removed from the list so the base call
        /// never sees it, parsed by DataTypeInfo.ParseName, and stored as data type, bounds and
        /// subrange attributes on objectParams. Members of a structured type are added only when
        /// the member list is non-empty. A target that is not IOVariableParams, or an unparsable
        /// name, returns false with DataType already removed.
        /// </summary>
        protected override bool SetSpecialAttributes(ref IList<ObjectAttribute> attributes, ref ObjectParams objectParams)
        {
            foreach (ObjectAttribute item in attributes)
            {
                if (item.name == "DataType")
                {
                    IOVariableParams ioVariableParams = objectParams as IOVariableParams;

                    // The loop ends with break or return right after this removal, so the
                    // enumerator never moves on over the changed list.
                    attributes.Remove(item);

                    if (ioVariableParams == null)
                        return false;

                    IEsResult<IIecTypeInfo> resultTypeInfo = DataTypeInfo.ParseName(item.value);

                    if (!EsResultHelper.IsNullOrOK(resultTypeInfo))
                        return false;

                    objectParams.SetAttribute(DataTypeAttribute, resultTypeInfo.ReturnValue.DataType);
                    objectParams.SetAttribute(DataTypeBoundsAttribute, resultTypeInfo.ReturnValue.GetBounds());
                    objectParams.SetAttribute(DataTypeSubrangeAttribute, resultTypeInfo.ReturnValue.GetSubrange());

                    IList<IIecTypeMemberInfo> oMemberInfoCollection = resultTypeInfo.ReturnValue.GetMembers();
                    if (oMemberInfoCollection != null)
                    {
                        // An empty or null member list skips ForceFunctionSupport. Only a failure
                        // there, not an empty list, makes the method return false.
                        if (oMemberInfoCollection.Count > 0)
                        {
                            if (!ForceFunctionSupport.AddMemberDataType(oMemberInfoCollection, ioVariableParams))
                                return false;
                        }
                    }

                    break;
                }
            }

            return base.SetSpecialAttributes(ref attributes, ref objectParams);
        }
    }
}
