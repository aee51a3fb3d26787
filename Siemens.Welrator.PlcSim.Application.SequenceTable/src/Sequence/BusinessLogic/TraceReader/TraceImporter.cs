/*
 * Reads trace objects from a trace recording file and lets the user pick a subset when running in
 * a view context. The chosen objects are then passed to TraceImportLogic, which writes them into a
 * sequence.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;

public static class TraceImporter
{
    /// <summary>
    /// Returns null when reading fails or when the dialog ends with anything other than OK; outside
    /// a view context every object read is returned without a dialog.
    /// </summary>
    public static IEnumerable<TraceObject> ReadTTRecTraceObjects(IWorkingContext wc, string fileName)
    {
        var traceObjects = TraceReader.ReadTTrec(wc, fileName);
        if (traceObjects == null)
        {
            return null;
        }

        if (!wc.IsViewContext)
        {
            return traceObjects;
        }

        return TraceImportLogic.OpenTraceDialog(traceObjects, wc, out var selectedTraceItems) != DialogResult.OK
            ? null
            : selectedTraceItems;
    }

    public static void ImportTTRec(ICoreObject sequence, IWorkingContext wc, IEnumerable<TraceObject> traceObjects)
    {
        if (sequence == null)
        {
            return;
        }

        if (wc == null)
        {
            return;
        }

        if (traceObjects == null)
        {
            return;
        }

        TraceImportLogic.CreateFocusOnValue(traceObjects, sequence, wc);
    }

    /// <summary>
    /// Case-insensitive. The extension is expected without a leading dot, so ".ttrec" gives false.
    /// </summary>
    public static bool CheckFileExtension(string fileExtension)
    {
        if (string.IsNullOrEmpty(fileExtension))
        {
            return false;
        }

        return fileExtension.ToLower() == "ttrec" || fileExtension.ToLower() == "ttrecx";
    }
}
