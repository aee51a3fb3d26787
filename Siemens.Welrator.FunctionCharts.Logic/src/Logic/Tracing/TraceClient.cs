/*
 * Abstract tracing front end. Create asks DcsTraceClientFactory for a Dcs-backed client and falls
 * back to the shared DefaultTraceClient when that returns null, so the result is never null.
 * Subclasses implement the raw Log and LogCall, whose caller file, member and line are filled in
 * by the compiler's caller-info attributes. LogFormat and LogCallFormat render interpolated
 * strings through a private formatter that gives domain, core, micro and browsable objects a
 * readable name, type and id form, and formats other values with the invariant culture. Active
 * returns the client or null, so tracer.Active?.LogFormat(...) skips evaluating the message
 * entirely when tracing is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UI.Services;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Tracing
{
    public abstract class TraceClient
    {
        public abstract bool IsActive();
        /// <summary>
        /// The compiler supplies file, member and line when the caller omits them.
        /// </summary>
        public abstract void Log(string message, [CallerFilePath] string fileName = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1);
        public abstract void LogCall(string message, [CallerFilePath] string fileName = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1);
        public abstract void Indent();
        public abstract void Unindent();

        public static TraceClient Create(string subsystem, string module, TraceLevel level, string flag = null)
        {
            TraceClient tracer = DcsTraceClientFactory.CreateTracer(subsystem, module, level, flag);
            return tracer ?? DefaultTraceClient.Instance;
        }

        #region Formatted tracing

        /// <summary>
        /// One shared formatter serves all clients; it holds no state.
        /// </summary>
        private static readonly Formatter s_Formatter = new Formatter();

        protected TraceClient()
        { }

        /// <summary>
        /// Null when inactive, so a null-conditional call skips building and formatting the
        /// message.
        /// </summary>
        public TraceClient Active
        {
            get { return IsActive() ? this : null; }
        }

        public void LogFormat(FormattableString message, [CallerFilePath] string fileName = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            string s;
            // On a FormatException a marker line is logged first, then the raw composite format
            // with its placeholders unexpanded, so the message is never dropped.
            try
            {
                s = message.ToString(s_Formatter);
            }
            catch (FormatException)
            {
                Log("Formatting error in next trace message", fileName, callerName, callerLine);
                s = message.Format;
            }
            Log(s, fileName, callerName, callerLine);
        }

        /// <summary>
        /// Same as LogFormat, but the final message goes through LogCall while the error marker
        /// still goes through Log.
        /// </summary>
        public void LogCallFormat(FormattableString message, [CallerFilePath] string fileName = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1)
        {
            string s;
            try
            {
                s = message.ToString(s_Formatter);
            }
            catch (FormatException)
            {
                Log("Formatting error in next trace message", fileName, callerName, callerLine);
                s = message.Format;
            }
            LogCall(s, fileName, callerName, callerLine);
        }

        private sealed class Formatter : IFormatProvider, ICustomFormatter
        {
            /// <summary>
            /// Returning itself for ICustomFormatter makes the formatting call Format for every
            /// placeholder of the interpolated string.
            /// </summary>
            public object GetFormat(System.Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                {
                    return this;
                }
                return null;
            }

            /// <summary>
            /// The first matching case wins and the format string is ignored. Strings are returned
            /// before the IEnumerable check; otherwise "ab" would be enumerated and rendered as
            /// "{a, b}".
            /// </summary>
            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                if (arg == null)
                {
                    return "<null>";
                }

                if (arg is string)
                {
                    return (string)arg;
                }

                try
                {
                    // Domain objects show their internal name and the id of their underlying core
                    // or micro object.
                    var esObject = arg as IDomainObject;
                    if (esObject != null)
                    {
                        string name = DomainHelper.GetInternalName(esObject);
                        string typeName = esObject.GetObjectType().Name;
                        string id = GetObjectId(esObject);
                        return MakeObjectString(name, typeName, id, esObject.IsDeleted);
                    }

                    var coreObj = arg as ICoreObject;
                    if (coreObj != null)
                    {
                        string name = coreObj.GetCoreAttributes().Name;
                        string typeName = coreObj.GetObjectType().Name;
                        return MakeObjectString(name, typeName, coreObj.Id.ToString(), coreObj.IsDeleted);
                    }

                    var microObj = arg as IMicroObject;
                    if (microObj != null)
                    {
                        string name = microObj.Name;
                        string typeName = microObj.GetObjectType().Name;
                        return MakeObjectString(name, typeName, microObj.Id.ToString(), microObj.IsDeleted);
                    }

                    var browsable = arg as Siemens.Automation.Basics.Browsing.IBrowsable;
                    if (browsable != null)
                    {
                        string name = browsable.GetName();
                        string typeName = browsable.GetBrowsableType().TypeName;
                        string id = GetObjectId(browsable);
                        return MakeObjectString(name, typeName, id, browsable.IsDeleted);
                    }

                    // Collections are rendered recursively, so a list holding 1 and 2 becomes "{1,
                    // 2}". A length greater than 1 means text follows the opening brace and a
                    // separator is needed.
                    var enumerable = arg as IEnumerable;
                    if (enumerable != null)
                    {
                        StringBuilder str = new StringBuilder();
                        str.Append("{");
                        foreach (object item in enumerable)
                        {
                            if (str.Length > 1)
                            {
                                str.Append(", ");
                            }
                            str.Append(Format(null, item, formatProvider));
                        }
                        str.Append("}");
                        return str.ToString();
                    }

                    // Numbers, enums and dates are rendered with the invariant culture, so 1.5
                    // prints as "1.5" whatever the current culture.
                    var convert = arg as IConvertible;
                    if (convert != null)
                    {
                        return convert.ToString(CultureInfo.InvariantCulture);
                    }

                    var format1 = arg as IFormattable;
                    if (format1 != null)
                    {
                        return format1.ToString(null, CultureInfo.InvariantCulture);
                    }

                    return arg.ToString();
                }
                catch (ObjectDisposedException)
                {
                    return "<inaccessible>";
                }
            }

            /// <summary>
            /// The core object's id is preferred over the micro object's; "---" is returned when
            /// the object offers neither or does not implement IDataObjectAccess.
            /// </summary>
            private static string GetObjectId(object obj)
            {
                var dao = obj as IDataObjectAccess;
                if (dao != null)
                {
                    ICoreObject coreObj = dao.GetCoreObject();
                    if (coreObj != null)
                    {
                        return coreObj.Id.ToString();
                    }

                    IMicroObject microObj = dao.GetMicroObject();
                    if (microObj != null)
                    {
                        return microObj.Id.ToString();
                    }
                }
                return "---";
            }

            /// <summary>
            /// For name "Step1", type "Step", id "42" and deleted, the result is "Step1 (Step 42
            /// [Deleted])"; with an empty name it is "(Step 42 [Deleted])".
            /// </summary>
            private static string MakeObjectString(string name, string typeName, string id, bool isDeleted)
            {
                string deleted = isDeleted ? " [Deleted]" : string.Empty;
                if (!String.IsNullOrEmpty(name))
                {
                    return name + " (" + typeName + " " + id + deleted + ")";
                }
                else
                {
                    return "(" + typeName + " " + id + deleted + ")";
                }
            }
        }

        #endregion
    }
}
