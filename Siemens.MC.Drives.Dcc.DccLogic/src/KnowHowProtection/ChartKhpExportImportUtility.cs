/*
 * Moves a set of charts of one drive object into and out of byte form through temporary files.
 * Export writes the charts' programs and the drive object's resource data to a file in a new temp
 * folder, then reads that file back as bytes. Import writes decrypted zip bytes to a random temp
 * file and passes that file to the chart importer. Every chart is treated as belonging to the
 * drive object of the first chart, and First throws on an empty set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
internal class ChartKhpExportImportUtility
{
private readonly HashSet<UChart> m_ChartsToProcess;
private readonly IWorkingContext m_WorkingContext;
private readonly UDriveObject m_UDriveObject;

internal ChartKhpExportImportUtility(IWorkingContext workingContext,
IEnumerable<UChart> chartsToProcess)
{
m_ChartsToProcess = chartsToProcess.ToHashSet();
m_UDriveObject = m_ChartsToProcess.First().DriveObject;
m_WorkingContext = workingContext;
}

internal SinamicsResult ExportCharts(out byte[] exportedChartData)
{
exportedChartData = null;

string sourceTemporaryPath = Utilities.CreateUniqueTempFolder("CFOCON");
string dccSourceName = DccSourceHelper.GetDccSourceName(m_UDriveObject.DriveObjectId);
string filepath = Path.Combine(sourceTemporaryPath, dccSourceName);

IDomainObject resourceData = m_UDriveObject.GetResourceData(m_WorkingContext);
List<IDomainObject> chartPrograms = m_ChartsToProcess.Select(uchart => uchart.Program).ToList();

SinamicsResultCode result;
try
{
result = DccChartExporter.TryGenerateDccExportData(m_WorkingContext, filepath, resourceData, chartPrograms);
if (result == SinamicsResultCode.Ok)
{
// Bytes are read only when the result is Ok; any other code leaves exportedChartData null.
exportedChartData = File.ReadAllBytes(filepath);
}
}
finally
{
// The temp folder is removed even when the export throws.
FileSystemUtils.SafeDirectoryDelete(sourceTemporaryPath);
}

return new SinamicsResult(result);
}

internal SinamicsResult ImportCharts(byte[] decryptedChartsZip)
{
string filename;
try
{
var systemTemp = Path.GetTempPath();
filename = Path.Combine(systemTemp, Path.GetRandomFileName());
}
catch (System.Security.SecurityException)
{
// Failures while building the temp path are returned as result codes instead of exceptions.
return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ImportSelectedCharts, "Tempfile SecurityException");
}
catch (IOException)
{
return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ImportSelectedCharts, "Tempfile IOException");
}

try
{
File.WriteAllBytes(filename, decryptedChartsZip);
// The in-memory bytes go to the purge helper as soon as they are on disk.
Utilities.PurgeSensitiveDataFromMemory(decryptedChartsZip);

var chartImporter = new ChartImporter(m_WorkingContext, ImportProcess.KnowHowProtectionDeactivation, ImportConfiguration.Silent);
var result = chartImporter.Import(m_UDriveObject.CoreObject, filename);

Utilities.PurgeSensitiveFileFromDisk(filename);
File.WriteAllBytes(filename, decryptedChartsZip);

return result;
}
finally
{
// The temp file is deleted even when the import throws.
File.Delete(filename);
}
}
}
}
