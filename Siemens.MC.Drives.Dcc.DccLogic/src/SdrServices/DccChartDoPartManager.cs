namespace Siemens.MC.Drives.Dcc.DccLogic.SdrServices
{
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
    /// <summary>
    /// Provides DccChart DO Part related services.
    /// </summary>
    public class DccChartDoPartManager
    {
        /// <summary>
        /// Field implementing IDccChartDoPartManager service.
        /// </summary>
        private readonly IDccChartDoPartManager m_ChartDoPartManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DccChartDoPartManager"/> class.
        /// Construct a DccChartDoPartManager
        /// </summary>
        /// <param name="workingContext">Specifies a working context.</param>
        /// <param name="driveObjectCoreObject">Specifies the drive object to operate on</param>
        public DccChartDoPartManager(IWorkingContext workingContext, ICoreObject driveObjectCoreObject)
        {
            // The service comes from the drive object passed here; every method below forwards to
            // it unchanged, so all operations apply to that one drive object.
            IDriveObjectServiceResolver driveObjectServiceResolver = Utilities.LoadService<IDriveObjectServiceResolver>(workingContext);
            this.m_ChartDoPartManager = driveObjectServiceResolver.GetDriveObjectAs<IDccChartDoPartManager>(driveObjectCoreObject);
            // The service is checked once here; the methods below use it without further checks.
            Result.VerifyNotNull(this.m_ChartDoPartManager, "m_ChartDoPartManager");
        }

        /// <summary>
        /// Create DCC chart DO part for the drive object
        /// </summary>
        /// <param name="chartName">chart name</param>
        /// <param name="chartGuid">chart guid</param>
        /// <param name="chartId">chart id</param>
        /// <param name="notificationMode">Indicate whether notify canvas to create new node for each created DO part or not</param>
        public void CreateDccDriveObjectPart(string chartName, Guid chartGuid, byte chartId, NotificationMode notificationMode = NotificationMode.NotifyAll)
        {
            // By default the canvas is notified of each created DO part.
            this.m_ChartDoPartManager.CreateDccDriveObjectPart(chartName, chartGuid, chartId, notificationMode);
        }

        /// <summary>
        /// Delete the DCC chart DO part corresponding to the chart name for the drive object
        /// </summary>
        /// <param name="chartName">chart name</param>
        /// <param name="notificationMode">Indicate whether notify canvas to remove the node of the DO part or not</param>
        public void DeleteDccDriveObjectPart(string chartName, NotificationMode notificationMode = NotificationMode.NotifyAll)
        {
            // Parts are identified by chart name here; by default the canvas removes the part's
            // node.
            this.m_ChartDoPartManager.DeleteDccDriveObjectPart(chartName, notificationMode);
        }

        /// <summary>
        /// Rename the corresponding DCC chart DO part name to the new chart name.
        /// It is invoked when renaming the DCC charts.
        /// </summary>
        /// <param name="chartOldName">Chart old name</param>
        /// <param name="chartNewName">Chart new name</param>
        public void RenameDccDriveObjectPart(string chartOldName, string chartNewName)
        {
            // This overload finds the part by its old chart name.
            this.m_ChartDoPartManager.RenameDccDriveObjectPart(chartOldName, chartNewName);
        }

        /// <summary>
        /// Rename the corresponding DCC chart DO part name to the new chart name.
        /// It is invoked when renaming the DCC charts.
        /// </summary>
        /// <param name="chartGuid">Chart guid</param>
        /// <param name="chartNewName">Chart new name</param>
        public void RenameDccDriveObjectPart(Guid chartGuid, string chartNewName)
        {
            // This overload finds the part by chart GUID, so it does not depend on the current
            // name.
            this.m_ChartDoPartManager.RenameDccDriveObjectPart(chartGuid, chartNewName);
        }

        /// <summary>
        /// Is Dcc supported for the targetDriveObject
        /// </summary>
        /// <returns>Dcc is supported for the targetDriveObject or not</returns>
        public bool IsDccSupported()
        {
            // Answers for the drive object given at construction only.
            return this.m_ChartDoPartManager.IsDccChartSupportedOnDriveObject();
        }

        /// <summary>
        /// Set the specific chart id to the dcc chart part.
        /// </summary>
        /// <param name="chartPartGuid">Chart part guid</param>
        /// <param name="newChartId">new chart id</param>
        public void UpdateChartIdInDccChartPart(Guid chartPartGuid, ushort newChartId)
        {
             // Parts are identified here by chart part GUID, not by chart name.
             this.m_ChartDoPartManager.UpdateChartIdInDccChartPart(chartPartGuid, newChartId);
        }
    }
}
