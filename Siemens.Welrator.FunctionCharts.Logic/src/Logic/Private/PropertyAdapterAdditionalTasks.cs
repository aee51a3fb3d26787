/*
 * Exposes the additional tasks of a control statement as one editable property, shown either as a
 * list of task names or as a single string. Reading collects the display names of the statement's
 * linked tasks. Writing first validates the input against the task converter, then compares old
 * and new names without regard to case and removes or adds task membership one task at a time.
 * Validation and writing share one parsing routine, so what passes validation is exactly what gets
 * applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Property adapter for additional tasks.
    /// </summary>
	internal class PropertyAdapterAdditionalTasks : PropertyAdapterTaskBase
	{
		private const int TaskListAttribute = 36502;
		private const int MainTaskModeAttribute = 36001;

		/// <summary>
		/// Initializes a new instance of the PropertyAdapterAdditionalTasks class.
		/// </summary> 
		/// <param name="name">Name of the property.</param>
		/// <param name="statement">Domain object of the control statement.</param>
		/// <param name="type">Data type of the property.</param>
		public PropertyAdapterAdditionalTasks(string name, IDomainObject statement, Type type)
            : base(name, statement, type, false)
        {
		}

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		public override object PropertyValue
		{
			get 
			{
				List<string> addTasks = this.GetAdditionalTaskList();
				// When the property is declared as a string, the task converter joins the names;
				// for any other declared type the list itself is returned.
				if (this.PropertyType == typeof(String))
				{
					return TaskConverter.ConvertToString(addTasks);
				}
				return addTasks;
			}
		}

		/// <summary>
		/// Sets the property value without the use of a command.
		/// </summary>
		/// <param name="value">The new value.</param>
		public override void SetValueWithoutCommand(object value)
		{
			List<string> oldAddTasks = this.GetAdditionalTaskList();
		    // A throwaway error object is enough here because a null result already signals
		    // invalid input, and in that case nothing is changed.
		    List<string> newAddTasks = this.ValidateAdditionalTask(value, new ErrorInfo());
		    if (newAddTasks != null)
		    {
		        IStatement statement = (IStatement)this.DomainObject;
		        // Remove removed tasks
		        foreach (string oldTaskName in oldAddTasks)
		        {
		            // Removals run before additions, and both comparisons ignore case, so changing
		            // only the case of a name, such as t1 to T1, changes no membership.
		            if (!newAddTasks.Contains(oldTaskName, StringComparer.OrdinalIgnoreCase))
		            {
		                statement.RemoveFromTask(TaskConverter.FindTaskId(oldTaskName));
		            }
		        }
		        // Add new tasks
		        foreach (string newTaskName in newAddTasks)
		        {
		            if (!oldAddTasks.Contains(newTaskName, StringComparer.OrdinalIgnoreCase))
		            {
		                statement.AddToTask(TaskConverter.FindTaskId(newTaskName));
		            }
		        }
		    }
		}

		/// <summary>
		/// Gets a value indicating whether the property is read-only.
		/// </summary>
		public override bool ReadOnly
		{
            get
            {
                // Editability follows the statement's own check, and any result that is not OK
                // makes the property read-only.
                return !((IStatement) this.DomainObject).CanChangeTasks().IsOK;
            }
		}


		/// <summary>
		/// Gets the type converter object for this property.
		/// </summary>
		/// <value>
		/// Type converter object.
		/// </value>
		public override TypeConverter TypeConverter
		{
			get
			{
				return this.TaskConverter;
			}
        }


        /// <summary>
        /// 验证输入值的合法性
        /// </summary>
        /// <param name="inputValue">需要验证的值</param>
        /// <param name="typeContext">类型描述上下文</param>
        /// <param name="cultureInfo">区域信息</param>
        /// <param name="errorInfo">包含错误信息的对象</param>
        /// <returns><c>true</c>合法<c>false</c>不合法</returns>
        public override bool ValidateValue(object inputValue, System.ComponentModel.ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            this.ValidateAdditionalTask(inputValue, errorInfo);
            // Only a SystemError counts as invalid; ValidateAdditionalTask sets either that or
            // NoError, and the parsed list is discarded here.
            return errorInfo.ErrorState != ErrorState.SystemError;
        }

        /// <summary>
        /// 返回附加任务列表
        /// </summary>
        private List<string> GetAdditionalTaskList()
        {
            using (IDomainObjectCollection taskList = this.DomainObject.GetLinkedObjects(TaskListAttribute))
            {
                // A null collection is treated as empty, which gives an empty list without reading
                // the task mode.
                int taskCount = (taskList != null) ? taskList.Count : 0;
                List<string> addTasks = new List<string>(taskCount);
                if (taskCount > 0)
                {
                    // In NoSpecification mode the first linked task is skipped, so with three
                    // linked tasks only the second and third are reported; in any other mode all
                    // of them are reported.
                    MainTaskMode taskMode = (MainTaskMode)DomainObject.GetAttribute(MainTaskModeAttribute);
                    int start = (taskMode == MainTaskMode.NoSpecification) ? 1 : 0;
                    for (int i = start; i < taskCount; i++)
                    {
                        addTasks.Add(PropertyAdapterTaskBase.GetDisplayName(taskList[i]));
                    }
                }
                return addTasks;
            }
        }

        private List<string> ValidateAdditionalTask(object value, IErrorInfo errorInfo)
        {
            // 检查是否实现IList接口
            IList taskList = value as IList;
            // Input that is not a list is treated as text split on semicolons and commas; null, an
            // empty string or any other non-list type yields no names, which validates as an empty
            // task set.
            if (taskList == null)
            {
                // 检查是否字符串信息
                string s = value as String;
                taskList = String.IsNullOrEmpty(s) ? new String[0] : s.Split(new char[] { ';', ',' });
            }
            System.Text.StringBuilder errorText = new System.Text.StringBuilder();
            List<string> result = new List<string>();
            for (int i = 0; i < taskList.Count; i++)
            {
                // List entries that are not strings become null and are skipped, as are names that
                // are blank after trimming; duplicate names are kept.
                string name = (taskList[i] as String)?.Trim();
                if ((name == null) || (name.Length <= 0))
                {
                    continue;
                }

                if (TaskConverter.FindTaskId(name) != null)
                {
                    result.Add(name);
                }
                else
                {
                    // Unknown names are joined with a "; " separator, so for input "T1, X, Y"
                    // where only T1 is known the error lists "X; Y".
                    if (errorText.Length > 0)
                    {
                        errorText.Append("; ");
                    }
                    errorText.Append(name);
                }
            }
            if (errorText.Length > 0)
            {
                // 以传入参数的方式获取验证错误信息，并且返回tooltips的格式
                MultiLanguageString text = PropertyResource.GetString("TooltipPropertyAdapterInvalidTask", errorText);
                // Any unknown name fails the whole input: the error is marked SystemError with the
                // localized tooltip text, and null is returned instead of the valid part.
                errorInfo.ErrorState = ErrorState.SystemError;
                errorInfo.ErrorDescription = text.ToString();
                return null;
            }
            errorInfo.ErrorState = ErrorState.NoError;
            errorInfo.ErrorDescription = null;
            return result;
        }
    }
}
