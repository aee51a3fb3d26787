// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.UI.Dcc.Interfaces.BicoControl (the host's BICO interconnection dialog).
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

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

    /// <summary>
    /// The host's BICO dialog. The dialog itself belongs to the host and is not rebuilt: it is
    /// never shown here, which the callers treat as closed without a choice (null result).
    /// </summary>
    public class DccBicoControl : IDccBicoControl
    {
        public DccBicoControl(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
        }

        public IWorkingContext WorkingContext { get; }

        public IDccBicoDialogResult ShowDialog(ICoreObject driveObject, string title, DccParameterIdentifier parameterIdentifier, DccAccessLevels accessLevel,
            bool isSink, bool isBinector, bool isText, bool allowFixedValues, bool isDestination, bool showAllDriveObjects, IList<string> textualReferences)
        {
            return null;
        }

        public bool ExecuteChanges(ICoreObject driveObject, DccParameterIdentifier parameterIdentifier, IDccBicoDialogResult dialogResult)
        {
            return false;
        }
    }
}
