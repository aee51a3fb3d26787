// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.UI.Dcc.Interfaces.BicoControl (the host's BICO interconnection dialog,
// answered with the user's choice a host command gave).
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;

namespace Siemens.MC.Drives.Acx.UI.Dcc.Interfaces.BicoControl
{
    public enum DccAccessLevels
    {
        Read,
        ReadWrite,
    }

    /// <summary>A parameter chosen in the dialog.</summary>
    public interface IDccBicoParameter
    {
        DccParameterIdentifier DccParameterIdentifier { get; }
    }

    /// <summary>What the user chose: connections to set (true) or to remove (false), and a substitute value.</summary>
    public interface IDccBicoDialogResult
    {
        IDictionary<KeyValuePair<ICoreObject, IDccBicoParameter>, bool> Connections { get; }

        System.ValueType SubstituteValue { get; }
    }

    public interface IDccBicoControl
    {
        IDccBicoDialogResult ShowDialog(ICoreObject driveObject, string title, DccParameterIdentifier parameterIdentifier, DccAccessLevels accessLevel,
            bool isSink, bool isBinector, bool isText, bool allowFixedValues, bool isDestination, bool showAllDriveObjects, IList<string> textualReferences);

        bool ExecuteChanges(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier, IDccBicoDialogResult dialogResult);
    }

    /// <summary>A drive object's parameter chosen in the dialog.</summary>
    public class DccBicoParameter : IDccBicoParameter
    {
        public DccBicoParameter(DccParameterIdentifier parameterIdentifier)
        {
            DccParameterIdentifier = parameterIdentifier;
        }

        public DccParameterIdentifier DccParameterIdentifier { get; }
    }

    /// <summary>The dialog's result: the chosen parameters, for the dialog's parameter as a sink (its source) or as a source (its sinks).</summary>
    public class DccBicoDialogResult : IDccBicoDialogResult
    {
        public DccBicoDialogResult(bool isSink)
        {
            IsSink = isSink;
        }

        public bool IsSink { get; }

        public IDictionary<KeyValuePair<ICoreObject, IDccBicoParameter>, bool> Connections { get; } = new Dictionary<KeyValuePair<ICoreObject, IDccBicoParameter>, bool>();

        public System.ValueType SubstituteValue => null;
    }

    /// <summary>
    /// The host's BICO dialog. The dialog itself belongs to the host and is not rebuilt: it takes the user's choice from
    /// Answers (the drive host's command Siemens.MC.Drives.Acx.AnswerBicoDialog puts one there, a parameter of a drive
    /// object), one a dialog in the order they open; with none it is closed without a choice (null result).
    /// ExecuteChanges makes the chosen interconnections in the device's BICO server.
    /// </summary>
    public class DccBicoControl : IDccBicoControl
    {
        public DccBicoControl(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
        }

        public static Queue<KeyValuePair<ICoreObject, DccParameterIdentifier>> Answers { get; } = new Queue<KeyValuePair<ICoreObject, DccParameterIdentifier>>();

        public IWorkingContext WorkingContext { get; }

        public IDccBicoDialogResult ShowDialog(ICoreObject driveObject, string title, DccParameterIdentifier parameterIdentifier, DccAccessLevels accessLevel,
            bool isSink, bool isBinector, bool isText, bool allowFixedValues, bool isDestination, bool showAllDriveObjects, IList<string> textualReferences)
        {
            if (Answers.Count == 0)
            {
                return null;
            }
            var choice = Answers.Dequeue();
            var result = new DccBicoDialogResult(isSink);
            result.Connections.Add(new KeyValuePair<ICoreObject, IDccBicoParameter>(choice.Key, new DccBicoParameter(choice.Value)), true);
            return result;
        }

        /// <summary>A sink takes the chosen source, a source feeds the chosen sinks; a choice set to false removes that sink's interconnection.</summary>
        public bool ExecuteChanges(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier, IDccBicoDialogResult dialogResult)
        {
            var bico = DriveHost.Services.GetDriveObjectAs<IDccBicoServerAdapter>(driveObject);
            DccParameterReference own = bico.DccBicoReferenceFactory.CreateBicoSinkReference(driveObject, parameterIdentifier);
            bool isSink = (dialogResult as DccBicoDialogResult)?.IsSink ?? true;
            foreach (var connection in dialogResult.Connections)
            {
                DccParameterReference chosen = bico.DccBicoReferenceFactory.CreateBicoSinkReference(connection.Key.Key, connection.Key.Value.DccParameterIdentifier);
                bico.SetConnection(isSink ? own : chosen, connection.Value ? new DccBicoSourceReference(isSink ? chosen : own) : null);
            }
            return dialogResult.Connections.Count > 0;
        }
    }
}
