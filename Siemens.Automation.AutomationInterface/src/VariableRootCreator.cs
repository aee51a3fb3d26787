/*
 * Creates a variable whose type object is the counterpart of the object related to the master's
 * enclosing unit, then applies the master's cardinality. CreateObjectInternal resolves the
 * enclosing unit, follows its single TypeObject relation, and requires a newly made counterpart.
 * It builds one VariableParams from that type object and the master's attributes, removes an
 * existing linked object of the same name through DeleteExistingObject, and calls Create. After
 * success it marks a statement found beforehand as the insert position and, for a positive
 * Cardinality, sets the instance count.
 */
using System;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
    class VariableRootCreator : DomainObjectCreator
    {
        protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
        {
            ServiceProvider sp = new ServiceProvider();

            AutomationObjectSmartPointer enclosingOuMaster = new AutomationObjectSmartPointer();
            AutomationDomainObject enclosingOuAd = null;
            List<ObjectParams> oparams = new List<ObjectParams>();

            IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(Tools.GetWorkingContext(parent.DomainObject.GetRepresentative()));
            IDomainObjectType ouType = frame.GetObjectType(adapter.Id);

            createdObject = new AutomationObjectSmartPointer();

            if (master.GetAutomationObjectSmartPointer(environment, ref enclosingOuMaster) != ResultCode.SUCCEED)
                return false; // we can not do anything, if we have no enclosing OU

            // The statement is looked up from the parent's parent before creation and is used only
            // after Create succeeds. When the lookup does not yield an IStatement, stat is null
            // and no insert position is set.
            IStatement stat = parent.DomainObject.GetParent().GetLinkedObject(5504).GetLinkedObject(10504) as IStatement;

            IDataExchangeService des = sp.GetService(typeof(IDataExchangeService)) as IDataExchangeService;
            IAutomationObjectService aos = sp.GetService(typeof(IAutomationObjectService)) as IAutomationObjectService;
            IAutomationObjectFactory aof = sp.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;

            //get parent (DataTypeGroup) of datatype
            IList<AutomationObjectSmartPointer> parents = des.GetRelatedObjectsService(
                environment.Transaction, environment.WorkingContext, enclosingOuMaster, "TypeObject", ObjectCreator.Unattended);

            // Exactly one related TypeObject is required; zero or several make the creation fail.
            if (parents.Count != 1)
                return false;

            // masterParent receives the counterpart of parents[0]. The check below fails both when
            // GetCounterpart does not succeed and when it succeeds with isNew false.
            AutomationObjectSmartPointer masterParent = new AutomationObjectSmartPointer();
            bool isNew = false;

            // we need to hook into the referenced Root DataTypeGroup (parent.items[0])                                                            
            if (aos.GetCounterpart(environment.WorkingContext, parents[0], ref masterParent, out isNew) != ResultCode.SUCCEED || !isNew)
                return false;

            // The counterpart must be an AutomationDomainObject, because its DomainObject becomes
            // the variable's TypeObject.
            enclosingOuAd = aof.GetAutomationObject(environment.WorkingContext, masterParent) as AutomationDomainObject;

            if (enclosingOuAd == null)
                return false;

            VariableParams variableParams = new VariableParams(26);
            variableParams.TypeObject = enclosingOuAd.DomainObject;

            #region Create OU params            


            if (AddAttributes(environment, parent, master, ouType, variableParams, adapter) == false)
                return false;

            oparams.Add(variableParams);

            #endregion


            // check if another (not renamed) OU with this typename already exists, if yes delete it!!
            object varname = null;
            // Attribute key 1 is read as the name. A same-named existing object is removed only
            // when AddAttributes put a value there, and a failed removal aborts before Create.
            if (variableParams.Attributes.TryGetValue(1, out varname))
            {
                if (DeleteExistingObject(parent.DomainObject, varname.ToString()) == false)
                    return false;
            }

            // Create the instance!
            if (Create(parent, ref oparams, projectManager, project, adapter, out createdObject))
            {
                if (stat != null)
                    stat.SetAsInsertPosition();

                int instCount;

                ResultCode res;
                string strCount;
                // Cardinality is optional: a failed read or an empty string leaves the instance
                // count untouched and returns true. Example: "3" leads to SetInstanceCount(null,
                // 3), whose result decides the return value, while "0" skips it and returns true.
                res = master.GetAttribute(environment, "Cardinality", out strCount);
                if (res == ResultCode.SUCCEED && strCount.Length > 0)
                {
                    instCount = Convert.ToInt32(strCount);
                    if (instCount > 0)
                    {
                        AutomationDomainObject ad = projectManager.ContextObjects.GetAutomationObject(createdObject) as AutomationDomainObject;

                        IVariable ou = ad.DomainObject as IVariable;

                        IEsResult result = ou.SetInstanceCount(null, instCount);
                        return EsResultHelper.IsNullOrOK(result);
                    }
                }

                return true;

            }
            else
                return false;
        }


        /// <summary>
        /// Scans the objects linked under relation 502 and deletes only the first whose Name equals
        /// name. The deletion runs the command processor's AutomationInterface.DeleteObject command
        /// with that object as its single command object. Returns false only when that command does
        /// not succeed; no match or a null collection returns true.
        /// </summary>
        private bool DeleteExistingObject(IDomainObject domainObject, String name)
        {
            using (IDomainObjectCollection col = domainObject.GetLinkedObjects(502))
            {
                if (col != null)
                {
                    foreach (IDomainObject o in col)
                    {
                        if (o.Name == name)
                        {
                            // remove that object
                            ICommandProcessor cp = Tools.GetWorkingContext(domainObject).DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                            
                            ICommand command = cp.CreateCommand("AutomationInterface.DeleteObject");
                            command.CommandObjects = new List<object>();
                            command.CommandObjects.Add(o);
                            command = cp.Execute(command);

                            if (command.CommandResult.ReturnCode != CommandReturnCodes.CommandSucceeded)
                                return false;

                            return true;
                        }
                    }
                }
            }
            return true;
        }
    }
}
