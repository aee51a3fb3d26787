/*
 * Handles seven command ids by routing them two ways. The four chart-protection commands find a
 * chart by name and call ChartProtection on it directly. The complete export, selective export and
 * import commands are rebuilt as internal commands and run through the command processor. Both
 * paths read their inputs from a "Parameters" name/value list in the command arguments. The target
 * object is the command's single command object. Before an exchange command is forwarded, its
 * parameters are written to a timestamped text file under the common application data folder.
 * GetSelectedObjects maps requested names to linked chart objects and maps names it cannot find to
 * null.
 */
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

namespace Siemens.Automation.AutomationInterface.Openness
{
    internal class OpennessTarget : FunctionChartsCommandTarget
    {
        /// <summary>
        /// Internal command ids that the three exchange commands are forwarded to.
        /// </summary>
        private const string CommandCompleteExport = "AutomationInterface.CompleteExport";
        private const string CommandSelectiveExport = "AutomationInterface.SelectiveExport";
        private const string CommandImport = "AutomationInterface.Import";
        /// <summary>
        /// Relation ids passed to GetLinkedObjects in GetSelectedObjects: the first on the target's
        /// resource, the second on each object that relation returns.
        /// </summary>
        private const int PlcProgramRelationId = 1502;
        private const int ChartRelationId = 4502;

        /// <summary>
        /// Claims exactly the seven listed ids and returns false for any other.
        /// </summary>
        public override bool IsResponsible(ICommand command)
        {
            bool result = false;
            switch (command.CommandID)
            {
                case "Siemens.Automation.AutomationInterface.Pribevex.GetChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.AddChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.ChangeChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.RemoveChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.CompleteExport":
                case "Siemens.Automation.AutomationInterface.Pribevex.SelectiveExport":
                case "Siemens.Automation.AutomationInterface.Pribevex.Import":

                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Enables the same seven ids that IsResponsible claims, with no further condition, so the
        /// two lists must be kept in step.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            bool result = false;
            switch (command.CommandID)
            {
                case "Siemens.Automation.AutomationInterface.Pribevex.GetChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.AddChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.ChangeChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.RemoveChartProtection":
                case "Siemens.Automation.AutomationInterface.Pribevex.CompleteExport":
                case "Siemens.Automation.AutomationInterface.Pribevex.SelectiveExport":
                case "Siemens.Automation.AutomationInterface.Pribevex.Import":

                    updateUi.Enabled = true;
                    result = true;
                    break;
            }
            return result;
        }

        protected override CommandResult ExecuteProtected(ICommand command)
        {
            // Null unless the command carries exactly one command object that Tools.GetTarget can
            // turn into a core object.
            ICoreObject targetCoreObject = GetTarget(command);

            // The suffix test sends all four protection commands here, and the exchange commands
            // fall through to the code below.
            if (command.CommandID.EndsWith("ChartProtection"))
            {
                string chartName = GetParameter(command, "chartName").ToString();

                IDomainObject chart;
                // GetSelectedObjects gives null for unknown names and an empty dictionary for a
                // null target or a missing resource, so in each of these cases chart stays null.
                GetSelectedObjects(targetCoreObject, new[] { chartName }).TryGetValue(chartName, out chart);

                // return if chart is not available
                if (chart == null)
                {
                    return new CommandResult(CommandReturnCodes.NotSupportedExecutionFailed);
                }

                var protection = new ChartProtection(chart);
                object result = null;

                // Callers must pass currentPassword as a SecureString and newHashedPassword as a
                // string. Only the parameters used by the chosen command are cast, and a value of
                // another type throws InvalidCastException.
                object currentPassword = GetParameter(command, "currentPassword");
                object newPassword = GetParameter(command, "newHashedPassword");

                // The checks are separate ifs, but the ids are distinct, so at most one of them
                // matches.
                if (command.CommandID == "Siemens.Automation.AutomationInterface.Pribevex.GetChartProtection")
                {
                    result = protection.GetChartPassword();
                }
                if (command.CommandID == "Siemens.Automation.AutomationInterface.Pribevex.AddChartProtection")
                {
                    result = protection.AddChartPassword((string)newPassword);
                }
                if (command.CommandID == "Siemens.Automation.AutomationInterface.Pribevex.ChangeChartProtection")
                {
                    result = protection.ChangeChartPassword((SecureString)currentPassword, (string)newPassword);
                }
                if (command.CommandID == "Siemens.Automation.AutomationInterface.Pribevex.RemoveChartProtection")
                {
                    result = protection.RemoveChartPassword((SecureString)currentPassword);
                }

                // Ok is returned with whatever the protection call produced, which is null if no
                // id matched.
                return new CommandResult(CommandReturnCodes.Ok, result);
            }

            // Sent as the "DataExchangeModel" argument; Name is fixed and Version comes from
            // modelVersion.
            var m = new DataExchangeModel();

            var cp = Tools.LoadCommandProcessor(command.WorkingContext);
            string txt1Path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            DateTime localDate = DateTime.Now;

            // The path is built with backslashes, which CreatePath relies on when it splits the
            // path.
            string folderName = $@"{txt1Path}\Siemens\AutomationInterface\Logs";
            CreatePath(folderName);

            // The timestamp is precise to the second, and the false flag on the StreamWriter makes
            // a second call within the same second overwrite that file.
            folderName = $@"{folderName}\OpsParams_{localDate.ToString("yyyyMMdd-HHmmss")}.txt";
            ICommand c;
            // The writer is disposed before cp.Execute runs, so the log is closed before the
            // forwarded command starts. On the default return it holds only the header line.
            using (StreamWriter txt = new StreamWriter(folderName, false))
            {
                m.Name = "S7TIA";
                m.Version = GetParameter(command, "modelVersion").ToString();

                txt.WriteLine($"Openness Call at {localDate.ToString("yyyy-MM-dd - HH:mm")}");

                // Every case either assigns c or returns, so c is always set when the shared
                // arguments are added.
                switch (command.CommandID)
                {
                    case "Siemens.Automation.AutomationInterface.Pribevex.CompleteExport":
                        c = cp.CreateCommand(CommandCompleteExport);
                        txt.WriteLine("Action: CompleteExport");
                        txt.WriteLine("Parameters:");
                        break;
                    case "Siemens.Automation.AutomationInterface.Pribevex.SelectiveExport":
                        // The names go both into the lookup and into the log.
                        var selectedObjects = GetParameter(command, "selectedObjects") as string[];
                        var selectedExportObjects = GetSelectedObjects(targetCoreObject, selectedObjects);

                        c = cp.CreateCommand(CommandSelectiveExport);
                        // The dictionary includes null values for names that had no matching
                        // chart.
                        c.Arguments.Add("SelectedObjects", selectedExportObjects);
                        txt.WriteLine("Action: SelectiveExport");
                        txt.WriteLine("Parameters:");
                        txt.WriteLine("    selectedObjects:");

                        foreach (string item in selectedObjects)
                        {
                            txt.WriteLine($"        {item}");
                        }
                        break;
                    case "Siemens.Automation.AutomationInterface.Pribevex.Import":
                        c = cp.CreateCommand(CommandImport);
                        // Convert.ToInt64 turns a missing (null) parameter into 0.
                        c.Arguments.Add("DeleteAtTarget", Convert.ToInt64(GetParameter(command, "deleteAtTarget")));
                        txt.WriteLine("Action: Import");
                        txt.WriteLine("Parameters:");
                        txt.Write($"    deleteAtTarget: {GetParameter(command, "deleteAtTarget")?.ToString()}");

                        break;
                    default:
                        return new CommandResult(CommandReturnCodes.NotSupportedExecutionFailed);
                }
                // These arguments are shared by all three exchange commands. A missing filter
                // becomes 0. For unattended, the string form goes through Convert.ToBoolean, so
                // "True" or "false" parse but "1" throws FormatException.
                c.Arguments.Add("DataExchangeModel", m);
                c.Arguments.Add("XmlPath", GetParameter(command, "xmlFilePath").ToString());
                c.Arguments.Add("Filer", Convert.ToInt64(GetParameter(command, "filter")));
                c.Arguments.Add("Unattended", Convert.ToBoolean(GetParameter(command, "unattended").ToString()));

                // The resolved target becomes the forwarded command's only command object.
                c.CommandObjects = new ArrayList();
                c.CommandObjects.Add(targetCoreObject);

                txt.WriteLine("    Model: ");
                txt.WriteLine($"        Namel: {m.Name }");
                txt.WriteLine($"        Version: {m.Version }");
                txt.WriteLine($"    xmlFilePath: {GetParameter(command, "xmlFilePath").ToString()}");
                txt.WriteLine($"    filter: {GetParameter(command, "filter").ToString()}");
                txt.WriteLine($"    unattended: {GetParameter(command, "unattended").ToString()}");
            }

            return cp.Execute(c).CommandResult;
        }

        /// <summary>
        /// Splits on backslashes and creates each prefix that is missing, starting after the first
        /// segment. For example, "C:\A\B" checks "C:\A" and then "C:\A\B".
        /// </summary>
        private void CreatePath(string path)
        {
            string[] folders = path.Split(new char[] { '\\' });
            string tempPath = folders[0];
            for (int i = 1; i < folders.Length; i++)
            {
                tempPath = tempPath + "\\" + folders[i];
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
            }

        }

        private static ICoreObject GetTarget(ICommand command)
        {
            var target = (command.CommandObjects != null && command.CommandObjects.Count == 1)
                ? command.CommandObjects[0]
                : null;

            return Tools.GetTarget(target, false);
        }
        /// <summary>
        /// The first pair whose key matches wins. The result is null when Arguments is null, when
        /// "Parameters" is not such a sequence, or when no key matches, because the default pair's
        /// Value is null.
        /// </summary>
        private object GetParameter(ICommand command, string name)
        {
            var parameters =
                command.Arguments?["Parameters"] as IEnumerable<KeyValuePair<string, object>>;

            return parameters?.FirstOrDefault(pair => pair.Key == name).Value;
        }

        private IDictionary<string, IDomainObject> GetSelectedObjects(ICoreObject target,
            IEnumerable<string> selectedNames)
        {
            var charts = new Dictionary<string, IDomainObject>();

            // Returns an empty dictionary here, with no null entries for the requested names.
            if (target == null || selectedNames == null)
                return charts;

            IFunctionChartsFrame frame = Tools.LoadFunctionChartsFrame(WorkingContext);
            IDomainObject resource = frame.GetResource(target);
            if (resource == null)
                return charts;

            using (var plcProgramms = resource.GetLinkedObjects(PlcProgramRelationId))
            {
                // This early return also leaves out the null entries that are added for missing
                // names further down.
                if (plcProgramms == null || ((ICollection<IDomainObject>)plcProgramms).Count <= 0)
                    return charts;

                foreach (IDomainObject plcProgram in plcProgramms)
                {
                    using (var fcCharts = plcProgram.GetLinkedObjects(ChartRelationId))
                    {
                        // The join pairs each requested name with every linked object in this
                        // collection whose Name equals it.
                        IEnumerable<KeyValuePair<string, IDomainObject>> fcChartsByName = selectedNames.Join(fcCharts,
                            name => name, 
                            program => program.Name, 
                            (name, program) => new KeyValuePair<string, IDomainObject>(name, program));

                        // The dictionary is rebuilt on each pass. ToDictionary throws
                        // ArgumentException if a name is matched twice, whether by a duplicate in
                        // selectedNames or by two charts sharing a name.
                        charts = charts.Concat(fcChartsByName).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                //Write null result for non existing charts
                IEnumerable<KeyValuePair<string, IDomainObject>> missingCharts = selectedNames
                    .Where(name => !charts.Keys.Contains(name))
                    .Select(name => new KeyValuePair<string, IDomainObject>(name, null));

                // Each requested name that was not matched gets a null value, so callers can use
                // TryGetValue on every name they asked for.
                charts = charts.Concat(missingCharts).ToDictionary(x => x.Key, x => x.Value);
            }

            return charts;
        }
    }
}
