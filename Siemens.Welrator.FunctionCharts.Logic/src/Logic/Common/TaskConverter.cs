using System.Linq;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Converter for tasks
    /// </summary>
    public class TaskConverter : StringConverter
    {
        // Object we are looking for the Tasks
        private readonly IDomainObject m_DomainObject;

        // Indicates if there is a default entry
        private readonly bool m_HasDefaultEntry;

        // Indicates if the value type is a string
        private readonly bool m_TypeIsString;

        // Target system we are searching for the tasks
        private readonly TargetSystem m_TargetSystem;

        /// <summary>
        /// The target system is resolved once, here. If it is null, no tasks are listed and both
        /// Find methods return null.
        /// </summary>
        public TaskConverter(IDomainObject domainObject, bool hasDefaultEntry, bool typeIsString)
        {
            m_DomainObject = domainObject;
            m_HasDefaultEntry = hasDefaultEntry;
            m_TypeIsString = typeIsString;
            m_TargetSystem = Tools.GetService<TargetSystem>(domainObject);

        }

        /// <summary>
        /// Returns <code>true</code> if the <code>context</code> may accept only a value returned by <code>GetStandardValues</code>.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns a list of standard values.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A missing target system or task list gives a collection built from null instead of
            // an exception.
            IDisplayItemCollection taskList = m_TargetSystem?.GetTasks(m_DomainObject);
            if(taskList == null)
            {
                return new StandardValuesCollection(null);
            }

            // The extra slot leaves room for a prepended "default" entry.
            List<string> tasks = new List<string>(taskList.Count + 1);

            // "default" is prepended only if no item already has that id, so it never appears
            // twice.
            if (m_HasDefaultEntry && (taskList.Any(item => item?.Id == "default") == false))
            {
                tasks.Add("default");
            }

            foreach (IDisplayItem displayItem in taskList)
            {
                if (displayItem == null)
                {
                    // A null item is listed as "---" rather than skipped.
                    tasks.Add("---");
                }
                else if (m_HasDefaultEntry || displayItem.Id != "default")
                {
                    // The list holds the property-801 text, not the id. FindTaskId maps a chosen
                    // text back to an id.
                    tasks.Add(Tools.ConvertToString(displayItem.GetPropertyValue(801)));
                }
            }

            return new StandardValuesCollection(tasks);
        }

        /// <summary>
        /// Returns <code>true</code> if <code>GetStandardValues</code> should be called to find a common set of values the object supports.
        /// </summary>
        /// <param name="context"></param>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // ArrayList is always accepted. Other source types are accepted only when the property
            // type is string.
            if (sourceType == typeof(ArrayList))
            {
                return true;
            }
            return m_TypeIsString ? base.CanConvertFrom(context, sourceType) : false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // For string properties, a list of tasks is stored as one joined text, e.g. ["A", "B"]
            // becomes "A; B".
            if (m_TypeIsString)
            {
                ArrayList list = value as ArrayList;
                if (list != null)
                {
                    return ConcatNames(list);
                }

                return base.ConvertFrom(context, culture, value);
            }

            // For non-string properties only an ArrayList is accepted, and it is returned as is.
            if (!(value is ArrayList))
            {
                throw new NotSupportedException();
            }

            return value;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Any IList is shown as its items joined with "; ". Other values use the base
                // string conversion.
                IList list = value as IList;
                if (list != null)
                {
                    return ConcatNames(list);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns the id associated with a task name
        /// </summary>
        /// <param name="taskName"></param>
        /// <returns></returns>
        public string FindTaskId(string taskName)
        {
            if (m_TargetSystem == null)
            {
                return null;
            }

            IDisplayItemCollection taskList = m_TargetSystem.GetTasks(m_DomainObject);
            if(taskList == null)
            {
                return null;
            }

            foreach (IDisplayItem display in taskList)
            {
                // Text comparison ignores case. When two tasks share a text, the first one in the
                // list wins.
                if (display != null && string.Equals(taskName, Tools.ConvertToString(display.GetPropertyValue(801)), StringComparison.OrdinalIgnoreCase))
                {
                    return display.Id;
                }
            }

            return null;
        }

        public IDisplayItem FindTaskItem(string taskId)
        {
            if (m_TargetSystem == null)
            {
                return null;
            }

            IDisplayItemCollection taskList = m_TargetSystem.GetTasks(m_DomainObject);
            if (taskList == null)
            {
                return null;
            }

            foreach (IDisplayItem display in taskList)
            {
                // The id comparison is case-sensitive.
                if (display != null && display.Id == taskId)
                {
                    return display;
                }
            }

            return null;
        }

        public bool UserCanChangeTask()
        {
            // m_DomainObject must not be null. Changing is allowed only on a live object whose
            // target system returns a task list.
            return m_DomainObject.IsDeleted == false && m_TargetSystem?.GetTasks(m_DomainObject) != null;
        }

        private static string ConcatNames(IList list)
        {
            // The capacity is a guess of 20 characters per item. A null item adds an empty part
            // that is still separated by "; ".
            StringBuilder sb = new StringBuilder(20 * list.Count);
            foreach (object item in list)
            {
                if (sb.Length > 0)
                {
                    sb.Append("; ");
                }
                sb.Append(item?.ToString());
            }
            return sb.ToString();
        }
    }
}
