/*
 * Imports a classic DCC chart for a drive object and reports the outcome through feedback
 * messages. The import itself runs on the calling thread. A delayed background task shows a
 * progress box only if the work is still running after two seconds, and the two sides share the
 * importReady flag and the progressBox variable. The XML is parsed into a ChartContainer and a
 * Device, transformed to the internal model and then turned into a CFC. Only XmlImportException
 * becomes a false result; any other exception leaves Import once the finally block has ended the
 * progress loop.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    internal static class ImportDccClassicChart
    {
        internal static bool Import(
            IWorkingContext workingContext,
            ICoreObject driveObject,
            string fullPath,
            DccProgressBoxFactory dccProgressBoxFactory)
        {
            var feedback = true;
            bool importReady = false;
            XmlImportException exception = null;
            IDccProgressFeedback progressBox = null;

            // Once shown, the box is updated every 200 ms until the import thread sets
            // importReady; then it is closed and progressBox is set back to null.
            Task.Delay(2000).ContinueWith(x =>
            {
                // If import is already finished, don't need to show the progress box
                if (!importReady)
                {
                    progressBox = dccProgressBoxFactory.CreateDccProgressBox(DccProgressBoxType.ImportDccClassicChart, fullPath);
                    progressBox.Show();
                    while (!importReady)
                    {
                        Thread.Sleep(200);
                        progressBox.Update();
                    }
                    progressBox.Close();
                    progressBox = null;
                }
            });
            FeedbackMessageHandler.ShowSingleMessage(workingContext, SinamicsResultCode.Import_Info_Started);

            try
            {
                ChartContainer container = new ChartContainer();
                Device device = new Device();

                UDriveObject uDriveObject = new UDriveObject(driveObject);
                // Device gets the id and name of every drive object of the same device before any
                // XML is read.
                foreach (ICoreObject driveObj in uDriveObject.UDevice.GetDriveObjects())
                {
                    UDriveObject uDrive = new UDriveObject(driveObj);
                    device.AddDriveObjectToActualProjectDriveList(uDrive.DriveObjectId, uDrive.Name);
                }

                // Two lookups through GetFilePathInformationFromClassicXML: the first reads
                // fullPath with Program/href, the second reads that result with IExImport/href,
                // and only the last path is opened.
                string containerPath = InternalModelUtilities.GetFilePathInformationFromClassicXML(fullPath, "Program", "href");
                string xmlPath = InternalModelUtilities.GetFilePathInformationFromClassicXML(containerPath, "IExImport", "href");

                using (Stream stream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read))
                {
                    ClassicImportedXmlReader classicImportedReader = new ClassicImportedXmlReader();
                    classicImportedReader.Execute(stream, device, container);
                }

                // converting xml data to internal model for cfc generation
                ClassicTransformation classicTransformer = new ClassicTransformation();
                classicTransformer.Execute(workingContext, driveObject, container, device);

                // generate cfc
                CfcGenerator g_cfc = new CfcGenerator(workingContext, driveObject, ImportProcess.ClassicImport, ImportConfiguration.None);
                g_cfc.Execute(container);
            }
            catch (XmlImportException e)
            {
                exception = e;
            }
            finally
            {
                // Set in finally so the progress loop ends whether the import succeeds, fails with
                // XmlImportException or throws anything else.
                importReady = true;
            }


            if (exception != null)
            {
                // This waits until the progress task has closed its box and cleared progressBox,
                // so the error message follows the box; if the box was never created, progressBox
                // is already null and there is no wait.
                while (progressBox != null)
                {
                    Thread.Sleep(200);
                }
                feedback = false; // report conversion failed
                FeedbackMessageHandler.ShowGroupMessage(workingContext, exception.SinamicsResultCode, exception.GetArguments());
            }
            else
            {
                FeedbackMessageHandler.ShowSingleMessage(workingContext, SinamicsResultCode.Import_Info_Finished);
            }

            return feedback;
        }
    }
}
