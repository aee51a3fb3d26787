/*
 * Imports a chart uploaded from a drive in the classic format. The uploaded XML is read into an
 * in-memory chart and device model, transformed for the target drive object and then handed to the
 * given CFC generator. An XmlImportException is reported through the feedback helper and makes the
 * result false; any other exception propagates to the caller.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.Upload
{
    internal static class DccClassicChartUploader
    {
        internal static bool Import(IWorkingContext workingContext, CfcGenerator cfcGenerator, ICoreObject driveObject, string xmlOfUploadedChart, IFeedbackMessageHelper feedbackOutput)
        {
            bool result = true;
            XmlImportException xmlExecption = null;

            try
            {
                var internalChart = new ChartContainer();
                var internalDevice = new Device();
                var driveObjectWrapper = new UDriveObject(driveObject);
                // Registers each drive object of the owning device, with its id and name, in the
                // internal device before the XML is read.
                foreach (var d in driveObjectWrapper.UDevice.GetDriveObjects())
                {
                    var driveWrapper = new UDriveObject(d);
                    internalDevice.AddDriveObjectToActualProjectDriveList(driveWrapper.DriveObjectId, driveWrapper.Name);
                }

                var uploadedXmlReader = new ClassicUploadedXmlReader();
                uploadedXmlReader.Execute(xmlOfUploadedChart, internalDevice, internalChart);

                var classicModelTransformation = new ClassicTransformation();
                classicModelTransformation.Execute(workingContext, driveObject, internalChart, internalDevice);

                cfcGenerator.Execute(internalChart);
            }
            catch (XmlImportException e)
            {
                xmlExecption = e;
            }

            // The failure is reported outside the catch block with the exception's result code and
            // arguments.
            if (xmlExecption != null)
            {
                result = false;
                feedbackOutput.ShowGroupMessage(xmlExecption.SinamicsResultCode, xmlExecption.GetArguments());
            }

            return result;
        }
    }
}
