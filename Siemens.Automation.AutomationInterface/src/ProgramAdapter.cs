/*
 * Adds group-folder handling to a chart partition adapter. On export, GetAttributes builds a
 * slash-joined FolderPath from the folder chain; for protected charts it emits only Name instead
 * of the base attributes. On import, UpdateAttribute and UpdateAttributes pull FolderPath out of
 * the incoming values. UpdateFolderPath then splits that path and runs an
 * AutomationInterface.UpdateFolderPath command on the domain object, while all other values go to
 * the base. Both directions cap the folder depth at 32 groups.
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
	public class ProgramAdapter : CfcPartitionMapper
	{
		public override ResultCode GetAttributes(IAutomationEnvironment environment, bool suppressNameAttribute, bool dependentOnForeignLanguage, bool addIndexToNameAttributeInCaseOfNonScalarAttributes, bool returnRelationAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
		{
			ResultCode lResult;
			IEnumerable<string> folders = null;
			IEnumerator<string> folderEnum;
			string path = "";
			var acs = ((IServiceProvider)this.DomainObject).GetService(typeof(IChartAccessControl)) as IChartAccessControl;
			// A non-null protection object marks the chart as protected.
			bool isProtected = acs.GetProtection() != null;
			if (!isProtected)
			{
				lResult = base.GetAttributes(environment, suppressNameAttribute, dependentOnForeignLanguage, addIndexToNameAttributeInCaseOfNonScalarAttributes, returnRelationAsID, out attributes, out multiLingualAttributes);
				if (lResult != ResultCode.OK)
					return lResult;
			}
			else
			{
				// Protected charts skip the base attributes entirely; only Name is returned, and
				// only when it is not suppressed.
				attributes = new List<ObjectAttribute>();
				multiLingualAttributes = new List<MultilingualObjectAttribute>();
				if (!suppressNameAttribute)
				{
					var aoNameAttr = new ObjectAttribute();
					aoNameAttr.name = "Name";
					aoNameAttr.value = DomainObject.Name;
					aoNameAttr.isRelation = false;
					attributes.Add(aoNameAttr);
				}
				lResult = ResultCode.OK;
			}
			var folderAccess = DomainObject as IFolderAssociation;
			int n = 0;
			folders = folderAccess.GetFolderPath();
			folderEnum = folders.GetEnumerator();
			// Each folder name is escaped and followed by a slash, so folders A and B give "A/B/",
			// and n counts the levels.
			while (folderEnum.MoveNext())
			{
				path = path + PathHelper.EscapeName(folderEnum.Current) + "/";
				n++;
			}
			// More than 32 levels logs a warning and omits FolderPath, but the result computed
			// above is still returned.
			if (n > 32)
				InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Too much groups. Groups will not be exported");
			else if (path.Length > 0)
			{
				// The length check counts the trailing slash, and the Substring then drops it, so
				// "A/B/" is exported as "A/B". With no folders the path is empty and nothing is
				// added.
				if (path.Length < 512)
				{
					var aoGroupsAttr = new ObjectAttribute();
					aoGroupsAttr.name = "FolderPath";
					aoGroupsAttr.value = path.Substring(0, path.Length - 1);
					aoGroupsAttr.isRelation = false;
					attributes.Add(aoGroupsAttr);
				}
				else
					InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Too much characters in group names. Groups will not be exported");
			}
			return lResult;
		}

		public override ResultCode UpdateAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, string attributeName, string attributeValue)
		{
			if (attributeName == "FolderPath")
			{
				return UpdateFolderPath(attributeValue);
			}

			return base.UpdateAttribute(environment, masterObject, attributeName, attributeValue);
		}

		public override ResultCode UpdateAttributes(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, IList<AutomationObjectAttribute> attributeValues, IList<MultilingualObjectAttribute> multiLingualAttributes, ref IDictionary<int, object> domainAttributes, ref IDictionary<string, object> targetAttributes)
		{
			List<AutomationObjectAttribute> filteredValues = new List<AutomationObjectAttribute>();

			// FolderPath entries are applied immediately, in list order. The first failure returns
			// at once, so none of the other values reach the base.
			for (int i = 0; i < attributeValues.Count; i++)
			{
				AutomationObjectAttribute attr = attributeValues[i];
				if (attr.Name == "FolderPath")
				{
					ResultCode iResult = UpdateFolderPath(attr.Value);
					if (iResult != ResultCode.OK)
						return iResult;
				}
				else
					filteredValues.Add(attr);
			}

			// When FolderPath was the only content, the base is not called at all.
			if (filteredValues.Count == 0 && (multiLingualAttributes == null || multiLingualAttributes.Count == 0))
				return ResultCode.OK;

			return base.UpdateAttributes(environment, masterObject, (IList<AutomationObjectAttribute>)filteredValues, multiLingualAttributes, ref domainAttributes, ref targetAttributes);
		}

		private ResultCode UpdateFolderPath(string attributeValue)
		{
			var context = Tools.GetWorkingContext((IServiceProvider)DomainObject);
			var dlcManager = context.DlcManager;
			var processor = dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;

			List<string> groups;
			List<LogicalPathNodeType> nodeTypes;
			bool isAbsolutePath;
			// Only groups is used afterwards. A split result that is neither null nor OK logs an
			// error and returns ERROR.
			var esResult = PathHelper.SplitPath(attributeValue, out groups, out nodeTypes, out isAbsolutePath);
			if (!EsResultHelper.IsNullOrOK(esResult))
			{
				InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Error, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Path of groups is invalid");
				return ResultCode.ERROR;
			}

			// A deeper path is skipped with a warning but still reports OK, so the rest of the
			// update continues.
			if (groups.Count > 32)
			{
				InformationService.LogMessage(m_Handle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, DomainObject, "Path to object contains more than 32 groups. Groups will be ignored");
				return ResultCode.OK;
			}

			var dict = new NameObjectCollection();
			dict.Add("FolderPath", groups);
			var command = processor.CreateCommand("AutomationInterface.UpdateFolderPath");
			command.CommandObjects = new List<object>();
			command.CommandObjects.Add(DomainObject);
			command.Arguments = dict;
			// Execute returns the executed command; any return code other than OK is reported as
			// WARNING rather than ERROR.
			command = processor.Execute(command);
			if (command.CommandResult.ReturnCode == CommandReturnCodes.OK)
				return ResultCode.OK;
			return ResultCode.WARNING;
		
		}

	}
}
