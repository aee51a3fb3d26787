/*
 * Connects an assignment object to its partner when an input or output assignment is created
 * through the automation interface. CreateObjectInternal reads the partner path and the connection
 * type from the master, resolves the partner by path, and then either reuses an assignment the
 * partner already holds toward the parent, or deletes old assignments and creates a new one
 * through IExpression. When the partner can't be resolved, or shares the parent's partition, an
 * internal assignment adapter is created or updated to stand for the connection in the root call.
 * After a connection is made, UpdateForcing copies the forcing attributes of the master's parent,
 * and does the same for the adapter's stored parent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Creator for assignment adapters. Only CreateObjectInternal is overridden. The other members
    /// are helpers that walk links between domain objects using the numeric link and type ids
    /// declared below.
    /// </summary>
    class AssignmentCreator : DomainObjectCreator
    {
        /// <summary>
        /// Link ids for the two sides of an assignment. The ...Assignment ids lead from a variable
        /// to its assignments, and the ...Assignee ids lead from an assignment back to a variable.
        /// Each lookup pairs a Sink id with a Source id of the other kind.
        /// </summary>
        private const int RefSinkAssignment = 15501;
        private const int RefSourceAssignment = 15502;
        private const int RefSinkAssignee = 30503;
        private const int RefSourceAssignee = 30504;

        /// <summary>
        /// Object type ids compared with GetObjectType().Id in FindChildWithPathName.
        /// FirstScopeType and LastScopeType bound an inclusive range, so ids 25, 26 and 27 all use
        /// the scope-variable link.
        /// </summary>
        private const int IecBlockType = 4;
        private const int FunctionType = 6;
        private const int FirstScopeType = 25;
        private const int LastScopeType = 27;

        /// <summary>
        /// Link ids that FindChildWithPathName follows from a block, function, body or scope to the
        /// children it searches by name.
        /// </summary>
        private const int RefIecBlockMember = 4501;
        private const int RefFunctionMainFunction = 5501;
        private const int RefFunctionBody = 5502;
        private const int RefFunctionVariable = 6504;
        private const int RefBodyInOut = 22501;
        private const int RefBodyLocalVariable = 24501;
        private const int RefScopeVariable = 502;

        /// <summary>
        /// How the partner end is given: a resolved variable object, an external variable passed as
        /// its raw path string, or a symbolic reference wrapped in a LogicalPath. The choice comes
        /// from the master's ConnectionType attribute.
        /// </summary>
        public enum ConnectionTarget
        {
            Variable,
            ExternalVariable,
            SymbolicReference
        };

        /// <summary>
        /// Returns false only when reading the master or its parent fails, or when updating forcing
        /// fails. The early exits that wait for an unresolved partner, or that follow a rejected
        /// connection, return true.
        /// </summary>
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
            // Filled by master.GetParent on the paths that need it, then either stored in a new
            // internal adapter or passed on to UpdateForcing.
            AutomationObjectSmartPointer masterParent = new AutomationObjectSmartPointer();
            ResultCode result;
            string localVariable, partner;
            ConnectionTarget connectionTarget;
            IDomainObject partnerDomainObject = null, createdAssignment = null;
            object partnerArgument;
            AssignmentAdapter.ConnectionKind kind;
            InternalAssignmentAdapter rootCallParameter = null;

            // Starts as an empty pointer so that every early return leaves a defined out value.
            createdObject = new AutomationObjectSmartPointer();

            // The end to connect is read from the opposite attribute. An OutputAssignment takes
            // its partner from Sink and treats the parent as Source; any other adapter reads
            // Source and treats the parent as Sink.
            if (adapter.Name == "OutputAssignment")
            {
                result = master.GetAttribute(environment, "Sink", out localVariable);
                kind = AssignmentAdapter.ConnectionKind.Source;
            }
            else
            {
                result = master.GetAttribute(environment, "Source", out localVariable);
                kind = AssignmentAdapter.ConnectionKind.Sink;
            }

            if (result != ResultCode.Success)
                return false;

            result = master.GetAttribute(environment, "ConnectionType", out partner);

            // A missing ConnectionType is accepted. Unless partner then holds one of the two
            // strings below, the switch falls to the Variable case.
            if (result != ResultCode.Success && result != ResultCode.AttributeNotFound)
                return false;

            switch (partner)
            {
                case "ExternalVariable":
                    connectionTarget = ConnectionTarget.ExternalVariable;
                    partnerArgument = localVariable;
                    break;
                case "SymbolicReference":
                    connectionTarget = ConnectionTarget.SymbolicReference;
                    // The symbolic path is kept unresolved and is interpreted relative to the
                    // parent object.
                    partnerArgument = new LogicalPath(localVariable, parent.DomainObject);
                    break;
                default:
                    connectionTarget = ConnectionTarget.Variable;
                    // A path that fails to parse yields null here rather than an error.
                    partnerDomainObject = GetPartner(parent.DomainObject, localVariable);

                    // Partition is the parent's own parent. A partner with that same parent lies
                    // beside the parent object, and that case is handled through an internal
                    // adapter of the root call.
                    IDomainObject partition = parent.DomainObject.GetParent();
                    // An unresolved partner always enters this block and leaves the method inside
                    // it, so past this block partnerDomainObject is never null.
                    if (partnerDomainObject == null || partnerDomainObject.GetParent() == partition)
                    {
                        // create internal assignment in root-call
                        rootCallParameter = projectManager.ContextObjects.GetInternalAssignmentAdapter(PathHelper.GetPath(parent.DomainObject), localVariable, project) as InternalAssignmentAdapter;
                        // No adapter exists yet for this parent path and variable. One is created
                        // from the master's parent and returned as the created object; no domain
                        // assignment is made at this point.
                        if (rootCallParameter == null)
                        {
                            string parentPath = PathHelper.GetPath(parent.DomainObject);

                            result = master.GetParent(environment, ref masterParent);
                            if (result != ResultCode.Success)
                                return false;

                            rootCallParameter = projectManager.ContextObjects.CreateInternalAssignmentAdapter(parentPath, localVariable, adapter, parent, masterParent);
                            createdObject = projectManager.ContextObjects.CreateSmartPointerForInternalObject(rootCallParameter, parent.Handle, adapter.Name, adapter.SpecializedType, project);
                            // The new adapter is reported to the context objects after its smart
                            // pointer exists. No forcing update is done on this path.
                            projectManager.ContextObjects.InternalAssignmentAdapterCreated(createdObject);

                            return true;
                        }

                        // The partner is not resolved yet, so the existing adapter keeps waiting.
                        if (partnerDomainObject == null)
                            return true;
                    }

                    // Looks for an assignment the partner already holds whose other end is the
                    // parent. If one is found, it is reused and nothing is deleted or created.
                    createdAssignment = GetPartnerAssignment(parent.DomainObject, partnerDomainObject, kind);

                    // When a new assignment is needed, any adapter already registered for this
                    // parent path and variable is picked up so it can be connected below. The
                    // lookup may return null.
                    if (createdAssignment == null)
                    {
                        // create inner-call assignment
                        rootCallParameter = projectManager.ContextObjects.GetInternalAssignmentAdapter(PathHelper.GetPath(parent.DomainObject), localVariable, project) as InternalAssignmentAdapter;
                    }

                    partnerArgument = partnerDomainObject;
                    break;
            }

            // Reached for all three targets. The external and symbolic cases always create an
            // assignment; the Variable case creates one only when no reusable assignment was
            // found.
            if (createdAssignment == null)
            {
                // Example: for an input assignment (kind Sink), the assignments linked from the
                // parent are removed. For an output with an external or symbolic target, the
                // partner is null and the list is empty.
                IList<IDomainObject> assignmentsToDelete = GetAssignmentsToDelete(parent.DomainObject, partnerDomainObject, kind);
                // A failed connection has already been logged by CreateAssignment. The method then
                // ends with createdObject still the empty pointer set at the start.
                if (!CreateAssignment(parent.DomainObject, partnerArgument, connectionTarget, kind, assignmentsToDelete, out createdAssignment))
                    return true;
            }

            if (createdAssignment != null)
                createdObject = projectManager.ContextObjects.CreateSmartPointer(createdAssignment, adapter.Name, adapter.SpecializedType, parent.Handle, project);

            // masterParent is read again here because the branch that filled it earlier has
            // already returned.
            result = master.GetParent(environment, ref masterParent);
            if (result != ResultCode.Success)
                return false;

            // The forcing settings of the master's parent are mirrored onto the parent that now
            // owns the assignment.
            if (!UpdateForcing(environment, parent, masterParent))
                return false;

            // An adapter waiting for this connection is bound to the real assignment. It takes the
            // new smart pointer and the assignment's attributes, is reported as connected, and its
            // own stored parent gets the same forcing update.
            if (rootCallParameter != null)
            {
                rootCallParameter.CreatedObjectHandle = createdObject;
                rootCallParameter.SetRealAttributes(createdAssignment);

                projectManager.ContextObjects.InternalAssignmentAdapterConnected(rootCallParameter.Handle);

                if (!UpdateForcing(environment, rootCallParameter.Parent, rootCallParameter.MasterParent))
                    return false;

                return true;
            }               

            return true;
        }

        /// <summary>
        /// Copies forcing state from the master object at masterParent onto parent. Returns true
        /// without changing anything when ForcingEnabled can't be read or is the string "False".
        /// Returns false when no factory service is available or the update fails. ForcingEnabled
        /// is always sent; ForceValue and ForcingActive are sent only when they can be read.
        /// </summary>
        private bool UpdateForcing(IAutomationEnvironment environment, AutomationDomainObject parent, AutomationObjectSmartPointer masterParent)
        {
            ServiceProvider serviceProvider = new ServiceProvider();

            IAutomationObjectFactory masterFactory = serviceProvider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;

            if (masterFactory == null)
                return false;

            IAutomationObject masterAutomationObject = masterFactory.GetAutomationObject(environment.WorkingContext, masterParent);

            string forcingEnabled;
            ResultCode resultCode = masterAutomationObject.GetAttribute(environment, "ForcingEnabled", out forcingEnabled);
            if (resultCode != ResultCode.Success || forcingEnabled == "False")
                return true;

            List<AutomationObjectAttribute> attributes = new List<AutomationObjectAttribute>();

            AutomationObjectAttribute attribute = new AutomationObjectAttribute();
            attribute.Name = "ForcingEnabled";
            attribute.Value = forcingEnabled;
            attributes.Add(attribute);

            attribute = new AutomationObjectAttribute();
            attribute.Name = "ForceValue";
            // attribute.Value is passed directly as the out target of the read. The entry is added
            // to the list only when that read succeeds.
            resultCode = masterAutomationObject.GetAttribute(environment, attribute.Name, out attribute.Value);
            if (resultCode == ResultCode.Success)
                attributes.Add(attribute);

            attribute = new AutomationObjectAttribute();
            attribute.Name = "ForcingActive";
            resultCode = masterAutomationObject.GetAttribute(environment, attribute.Name, out attribute.Value);
            if (resultCode == ResultCode.Success)
                attributes.Add(attribute);

            resultCode = parent.UpdateAttributes(environment, masterParent, attributes, null);

            return resultCode == ResultCode.Success;
        }

        /// <summary>
        /// Resolves path relative to domainObject with PathHelper.ParsePath. A non-OK result
        /// becomes null, so callers treat a parse failure as an unresolved partner.
        /// </summary>
        private IDomainObject GetPartner(IDomainObject domainObject, string path)
        {
            IDomainObject partner;
            IEsResult result = PathHelper.ParsePath(path, domainObject, false, out partner);

            if (!EsResultHelper.IsNullOrOK(result))
                partner = null;

            return partner;
        }

        /// <summary>
        /// Resolves names from actIndex onward, one segment at a time below parent, recursing into
        /// the first child whose name matches the current segment. Which links are searched depends
        /// on parent's type id; any other type yields null. Example: for names {"a","b"} on a
        /// function, local variables are searched for a, then b is searched below it. If that
        /// descent fails, in-outs and function variables named a are tried next.
        /// </summary>
        private IDomainObject FindChildWithPathName(string[] names, int actIndex, IDomainObject parent)
        {
            IDomainObject child = null;
            int typeId = parent.GetObjectType().Id;

            switch (typeId)
            {
                case IecBlockType:
                    using (IDomainObjectCollection iecblock = parent.GetLinkedObjects(RefIecBlockMember))
                    {
                        if (iecblock != null)
                        {
                            foreach (IDomainObject tomember in iecblock)
                            {
                                if (tomember.Name == names[actIndex])
                                {
                                    if (actIndex == names.Length - 1)
                                    {
                                        child = tomember;
                                    }
                                    else
                                    {
                                        child = FindChildWithPathName(names, actIndex + 1, tomember);
                                    }
                                    // Only the first child with the name is followed. A failed
                                    // descent does not try later siblings with the same name.
                                    break;
                                }
                            }
                        }
                    }
                    break;
                // Functions are searched in this order: body local variables, then in-outs of the
                // main function, then the function's own variables. Each later source is tried
                // only while child is still null.
                case FunctionType:
                    {
                        IDomainObject body = parent.GetLinkedObject(RefFunctionBody);

                        // Has Function a body?
                        if (body != null)
                        {
                            using (IDomainObjectCollection localvariables = body.GetLinkedObjects(RefBodyLocalVariable))
                            {
                                if (localvariables != null)
                                {
                                    foreach (IDomainObject localvariable in localvariables)
                                    {
                                        if (localvariable.Name == names[actIndex])
                                        {
                                            if (actIndex == names.Length - 1)
                                            {
                                                child = localvariable;
                                            }
                                            else
                                            {
                                                child = FindChildWithPathName(names, actIndex + 1, localvariable);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }


                        if (child == null)
                        {
                            // Try to find InOut
                            body = parent.GetLinkedObject(RefFunctionMainFunction);

                            if (body != null)
                            {
                                using (IDomainObjectCollection inouts = body.GetLinkedObjects(RefBodyInOut))
                                {
                                    if (inouts != null)
                                    {
                                        foreach (IDomainObject inout in inouts)
                                        {
                                            if (inout.Name == names[actIndex])
                                            {
                                                if (actIndex == names.Length - 1)
                                                {
                                                    child = inout;
                                                }
                                                else
                                                {
                                                    child = FindChildWithPathName(names, actIndex + 1, inout);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (child == null)
                        {
                            using (IDomainObjectCollection variables = parent.GetLinkedObjects(RefFunctionVariable))
                            {
                                if (variables != null)
                                {
                                    foreach (IDomainObject variable in variables)
                                    {
                                        if (variable.Name == names[actIndex])
                                        {
                                            if (actIndex == names.Length - 1)
                                            {
                                                child = variable;
                                            }
                                            else
                                            {
                                                child = FindChildWithPathName(names, actIndex + 1, variable);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }                        
                       
                        break;
                    }
                default:
                    // Scope types 25 to 27 inclusive list their variables under one link. Any
                    // other type id leaves child null.
                    if (typeId >= FirstScopeType && typeId <= LastScopeType)
                    {
                        using (IDomainObjectCollection variables = parent.GetLinkedObjects(RefScopeVariable))
                        {
                            if (variables != null)
                            {
                                foreach (IDomainObject variable in variables)
                                {
                                    if (variable.Name == names[actIndex])
                                    {
                                        if (actIndex == names.Length - 1)
                                        {
                                            child = variable;
                                        }
                                        else
                                        {
                                            child = FindChildWithPathName(names, actIndex + 1, variable);
                                        }
                                        break;
                                    }
                                }

                            }
                        }
                    }
                    break;
            }
            return child;
        }

        /// <summary>
        /// Finds, among the partner's assignments on the matching side, the first one whose
        /// assignee link points back to domainObject, or returns null. With interface-typed
        /// operands, == compares object references. partner must be non-null, which
        /// CreateObjectInternal guarantees at its call.
        /// </summary>
        private IDomainObject GetPartnerAssignment(IDomainObject domainObject, IDomainObject partner, AssignmentAdapter.ConnectionKind kind)
        {
            IDomainObject partnerAssignment = null;
            int assignmentReference, assigneeReference;

            if (kind == AssignmentAdapter.ConnectionKind.Source)
            {
                assignmentReference = RefSourceAssignment;
                assigneeReference = RefSinkAssignee;
            }
            else
            {
                assignmentReference = RefSinkAssignment;
                assigneeReference = RefSourceAssignee;
            }


            using (IDomainObjectCollection partnerAssignments = partner.GetLinkedObjects(assignmentReference))
            {
                if (partnerAssignments != null)
                {
                    foreach (IDomainObject assignmentObject in partnerAssignments)
                    {
                        if (assignmentObject.GetLinkedObject(assigneeReference) == domainObject)
                        {
                            partnerAssignment = assignmentObject;
                            break;
                        }
                    }
                }
            }

            return partnerAssignment;
        }


        /// <summary>
        /// Collects the assignments to remove before a new one is made. For kind Sink, the parent
        /// object itself is inspected and partner is ignored. Otherwise partner is inspected, and a
        /// null partner gives an empty list. All objects linked by RefSourceAssignment are copied
        /// into a new list, which stays usable after the using block disposes the collection.
        /// </summary>
        private IList<IDomainObject> GetAssignmentsToDelete(IDomainObject domObj,
                                                            IDomainObject partner,
                                                            AssignmentAdapter.ConnectionKind kind)
        {
            List<IDomainObject> children = new List<IDomainObject>();

            if (kind == AssignmentAdapter.ConnectionKind.Sink)
                partner = domObj;

            if (partner == null)
                return children;

            using (IDomainObjectCollection assignments = partner.GetLinkedObjects(RefSourceAssignment))
            {
                if (assignments != null)

                    foreach (IDomainObject assignment in assignments)
                    {
                        children.Add(assignment);
                    }
            }

            return children;
        }

        /// <summary>
        /// Deletes the given assignments, then asks the parent, as an IExpression, whether
        /// partnerArgument can be assigned, and assigns it only if so. A null or OK result counts
        /// as success. Otherwise an error naming partnerArgument is logged, and false is returned
        /// with newAssignment null. Because deletion comes first, the old assignments stay removed
        /// even when the new connection is rejected.
        /// </summary>
        private bool CreateAssignment(IDomainObject domainObject,
                                      object partnerArgument,
                                      ConnectionTarget connectionTarget,
                                      AssignmentAdapter.ConnectionKind kind,
                                      IList<IDomainObject> assignmentsToDelete,
                                      out IDomainObject newAssignment)
        {
            IExpression expression = domainObject as IExpression;

            ICreationResult cr = null;
            newAssignment = null;

            foreach (IDomainObject assignment in assignmentsToDelete)
            {
                assignment.Delete();
            }

            cr = expression.CanAssign(partnerArgument);
            if (EsResultHelper.IsNullOrOK(cr))
                cr = expression.Assign(partnerArgument);

            if (!EsResultHelper.IsNullOrOK(cr))
            {
                InformationService.LogMessage(new AutomationObjectSmartPointer(),
                                              InformationService.InformationMessageType.Error,
                                              InformationService.InformationMessageDevice.AIDialog,
                                              domainObject,
                                              "Could not create connection to " + partnerArgument.ToString());
                return false;
            }

            newAssignment = cr.Object;

            return true;
        }

        /// <summary>
        /// Looks for an assignment of domainObject on the given side whose opposite parameter has
        /// exactly the given path string, and returns the first match in createdAssignment. Sink
        /// pairs RefSinkAssignment with RefSourceAssignee, and Source the reverse. Any other kind
        /// returns false without searching.
        /// </summary>
        private bool ConnectionExists(IDomainObject domainObject,
                                      string path,
                                      AssignmentAdapter.ConnectionKind connectionKind,
                                      out IDomainObject createdAssignment)
        {
            int assignmentType;
            int parameterType;
            IDomainObject parameter;
            StringBuilder currentPath = new StringBuilder();

            createdAssignment = null;

            switch (connectionKind)
            {
                case AssignmentAdapter.ConnectionKind.Sink:
                    assignmentType = RefSinkAssignment;
                    parameterType = RefSourceAssignee;
                    break;
                case AssignmentAdapter.ConnectionKind.Source:
                    assignmentType = RefSourceAssignment;
                    parameterType = RefSinkAssignee;
                    break;
                default:
                    return false;
            }

            using (IDomainObjectCollection assignments = domainObject.GetLinkedObjects(assignmentType))
            {
                if (assignments != null)

                    foreach (IDomainObject assignment in assignments)
                    {
                        parameter = assignment.GetLinkedObject(parameterType);
                        if (path == PathHelper.GetPath(parameter))
                        {
                            createdAssignment = assignment;
                            return true;
                        }
                    }
            }

            return false;
        }
    }
}
