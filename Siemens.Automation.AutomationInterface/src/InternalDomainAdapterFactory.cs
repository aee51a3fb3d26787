/*
 * Defines two lightweight domain adapters whose message logging is suppressed. InternalTaskAdapter
 * passes only its adapter type to the base and ignores its name. InternalSelectedAdapter has no
 * adapter type and answers name, type and specialized type queries from the strings given to its
 * constructor.
 */
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
	internal class InternalTaskAdapter : InternalDomainAdapter
	{
		public InternalTaskAdapter(string name, AdapterType adapter) : base(adapter)
		{ }
        /// <summary>
        /// Empty override: no message is written to the log service.
        /// </summary>
        public override void LogMessage(IAutomationLogMessageService lms, IAutomationWorkingContext workingContext)
        { }
	}

	internal class InternalSelectedAdapter : InternalDomainAdapter
	{
		/// <summary>
		/// Values are stored as given and returned unchanged with OK by the getters below,
		/// including null.
		/// </summary>
		private string m_ObjectName;
		private string m_Type;
		private string m_SpecializedType;

        // selected domain objects need no further handling
        public InternalSelectedAdapter(string name, string type, string specializedType) : base (null)
		{
			m_ObjectName = name;
			m_Type = type;
			m_SpecializedType = specializedType;
		}

		public override ResultCode GetObjectName(IAutomationEnvironment environment, out string name)
		{
			name = m_ObjectName;
			return ResultCode.OK;
		}

		public override ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out string typeName)
		{
			typeName = m_Type;
			return ResultCode.OK;
		}

		public override ResultCode GetSpecializedTypeName(IAutomationEnvironment environment, out string specializedTypeName)
		{
			specializedTypeName = m_SpecializedType;
			return ResultCode.OK;
		}
        public override void LogMessage(IAutomationLogMessageService lms, IAutomationWorkingContext workingContext)
        { }
    }
}
