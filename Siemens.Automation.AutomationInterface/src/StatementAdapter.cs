/*
 * Adds main-task handling to the base attribute adapter. On export, GetAttributes reads the
 * object's main-task mode and appends either a MainTask relation to the linked task or
 * SuppressMainTask set to true. On import, each Set and Update entry point pulls SuppressMainTask
 * out of the incoming values and applies it through SuppressMainTask, and UpdateRelation handles
 * MainTask. Both paths run an AutomationInterface.SetTask command on DomainObject through the
 * command processor. FindRelation answers MainTask itself and passes every other relation name to
 * the base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
    public class StatementAdapter : AutomationDomainObject
    {
        public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            ResultCode lResult = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);
            if (lResult != ResultCode.OK)
                return lResult;

            // Attribute 36001 must hold a MainTaskMode; anything else logs an error and returns
            // ERROR, even though the base attributes were already produced.
            object lMainTaskMode = DomainObject.GetAttribute(36001);
            if (lMainTaskMode.GetType() != typeof(MainTaskMode))
            {
                InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, m_AdapterType.Name, DomainObject.Name, "", "Error reading MainTask relatzion");
                return ResultCode.ERROR;
            }
            MainTaskMode mode = (MainTaskMode)lMainTaskMode;
            // Modes other than ASSIGNED and SUPPRESSED add nothing and return the base result.
            switch (mode)
            {
                case MainTaskMode.ASSIGNED:
                    IDomainObject task = DomainObjectTools.GetFirstLinkedObject(DomainObject, 36502);
                    if (task == null)
                    {
                        InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, m_AdapterType.Name, DomainObject.Name, "", "MainTask not found");
                        return ResultCode.ERROR;
                    }
                    ObjectAttribute oa = new ObjectAttribute();
                    oa.name = "MainTask";
                    oa.isRelation = true;
                    // With returnRelationAsID the value is an id from GetIdOfObject for a Task
                    // object; otherwise it is the task's attribute 1 as text.
                    if (returnRelationAsID)
                    {
                        oa.value = GetIdOfObject(environment, task, "Task", "");
                    }
                    else
                        oa.value = task.GetAttribute(1).ToString();
                    attributes.Add(oa);
                    break;

                case MainTaskMode.SUPPRESSED:
                    oa = new ObjectAttribute();
                    oa.name = "SuppressMainTask";
                    // This is the literal text "true", the only value SuppressMainTask acts on
                    // when the attribute is imported.
                    oa.value = "true";
                    attributes.Add(oa);
                    break;
            }
            return lResult;
        }

        public override ResultCode SetAttribute(IAutomationEnvironment environment, string attributeName, string value)
        {
            if (attributeName != "SuppressMainTask")
                return base.SetAttribute(environment, attributeName, value);
            return SuppressMainTask(value);
        }

        public override ResultCode SetAttributes(IAutomationEnvironment environment, IList<AutomationObjectAttribute> values)
        {
            IList<AutomationObjectAttribute> mAttributes = new List<AutomationObjectAttribute>();
            var result = ResultCode.OK;
            // If SuppressMainTask appears more than once, only the last result is kept. A non-OK
            // result keeps the other attributes from reaching the base, and with no other
            // attributes the suppress result is returned alone.
            foreach (var ao in values)
            {
                if (ao.Name == "SuppressMainTask")
                {
                    result = SuppressMainTask(ao.Value);
                }
                else
                    mAttributes.Add(ao);
            }
            if (result == ResultCode.OK && mAttributes.Count > 0)
                return base.SetAttributes(environment, mAttributes);
            return result;
        }

        public override ResultCode UpdateAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string attributeName, string attributeValue)
        {
            if (attributeName != "SuppressMainTask")
                return base.UpdateAttribute(environment, masterObject, attributeName, attributeValue);
            return SuppressMainTask(attributeValue);
        }

        public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes, ref IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
        {
            IList<AutomationObjectAttribute> mAttributes = new List<AutomationObjectAttribute>();
            var result = ResultCode.OK;
            foreach (var ao in attributeValues)
            {
                if (ao.Name == "SuppressMainTask")
                {
                    result = SuppressMainTask(ao.Value);
                }
                else
                    mAttributes.Add(ao);
            }
            // Because && binds tighter than ||, multilingual attributes alone still reach the
            // base. For example, a suppress that returned WARNING plus one multilingual entry
            // still calls base.UpdateAttributes.
            if (result == ResultCode.OK && mAttributes.Count > 0 || (multiLingualAttributes != null && multiLingualAttributes.Count > 0))
                return base.UpdateAttributes(environment, masterObject, mAttributes, multiLingualAttributes, ref domainAttributes, ref targetAttributes);
            return result;
        }

        public override ResultCode UpdateRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string relationName, string relationPath)
        {
            if (relationName != "MainTask")
                return base.UpdateRelation(environment, masterObject, relationName, relationPath);

            // The command processor is loaded by name from the working context's DlcManager, and
            // the relation path goes to the SetTask command under the key MainTask.
            var context = Tools.GetWorkingContext((IServiceProvider)DomainObject);
            var dlcManager = context.DlcManager;
            var processor = dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;

            var dict = new NameObjectCollection();
            dict.Add("MainTask", relationPath);
            var command = processor.CreateCommand("AutomationInterface.SetTask");
            command.CommandObjects = new List<object>();
            command.CommandObjects.Add(DomainObject);
            command.Arguments = dict;
            command = processor.Execute(command);

            // Any command return code other than OK is reported as WARNING.
            if (command.CommandResult.ReturnCode == CommandReturnCodes.OK)
                return ResultCode.OK;
            return ResultCode.WARNING;
        }

        protected override bool FindRelation(string relationName, ref AdapterInformation.RelatedObject relInfo, out Siemens.Welrator.ES.Interfaces.IDomainObject origin, out AdapterType adapter)
        {
            if (relationName == "MainTask")
            {
                // MainTask is answered with this object as origin, its own adapter type, relation
                // id -1 and CanRemove set to true, and the method returns true.
                origin = DomainObject;
                adapter = m_AdapterType;
                relInfo.CanRemove = true;
                relInfo.RelationId = -1;
                relInfo.RelationName = relationName;
                return true;
            }
            return base.FindRelation(relationName, ref relInfo, out origin, out adapter);
        }

        private ResultCode SuppressMainTask(string value)
        {
            var context = Tools.GetWorkingContext((IServiceProvider)DomainObject);
            var dlcManager = context.DlcManager;
            var processor = dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            // Only the exact text "true" runs the command. "false", "True" or any other value
            // returns OK and leaves an existing suppression in place. The processor is loaded
            // before this check in every case.
            if (value != "true")
                return ResultCode.OK;

            var dict = new NameObjectCollection();
            dict.Add("SuppressMainTask", true);
            // This is the same SetTask command that UpdateRelation uses; here it carries the
            // SuppressMainTask argument set to the boolean true instead of a task path.
            var command = processor.CreateCommand("AutomationInterface.SetTask");
            command.CommandObjects = new List<object>();
            command.CommandObjects.Add(DomainObject);
            command.Arguments = dict;
            command = processor.Execute(command);

            if (command.CommandResult.ReturnCode == CommandReturnCodes.OK)
                return ResultCode.OK;
            return ResultCode.WARNING;
        }
    }
}
