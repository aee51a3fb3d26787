namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
    using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

    /// <summary>
    /// Keeps the bico connections of one drive object in step with parameter notifications, using
    /// the context, handler and refresher passed in at construction.
    /// </summary>
    internal class BicoConnectionSynchronizer : IBicoConnectionSynchronizer
    {
        private IWorkingContext WorkingContext { get; set; }

        private BicoHandler BicoHandler { get; set; }
        private IBicoConnectionRefresher BicoConnectionRefresher { get; set; }

        private UDriveObject DriveObject { get; set; }


        public BicoConnectionSynchronizer(IWorkingContext workingContext, UDriveObject driveObject, IBicoConnectionRefresher bicoConnectionRefresher, BicoHandler bicoHandler)
        {
            WorkingContext = workingContext;
            BicoHandler = bicoHandler;
            BicoConnectionRefresher = bicoConnectionRefresher;
            DriveObject = driveObject;
        }

        public void OnParameterStructureChanged(DccAcxReasonedNotification structChangeNotification)
        {
            if (structChangeNotification == null)
            {
                return;
            }

            // In this mode only a data type change refreshes the drive object's connections. New,
            // default value and deleted reasons are ignored, and a null notification does nothing.
            switch (structChangeNotification.Reason)
            {
                case DccAcxChangedReason.ParameterDataType:
                    BicoHandler.RefreshConnections(DriveObject);
                    break;

                case DccAcxChangedReason.New:
                case DccAcxChangedReason.ParameterDefaultValue:
                case DccAcxChangedReason.ParameterDeleted:
                default:
                    break;
            }
        }

        /// <summary>
        /// Synchronizes the bico connections when the values of one or more bico parameters are changed.
        /// </summary>
        /// <param name="filterParameters">
        /// List of parameters which were changed. Note that this can be empty. In this case, this
        /// method will still check whether the type of our drive object has  been changed.
        /// </param>
        public void OnParameterValueChanged(IEnumerable<DccParameterIdentifier> filterParameters)
        {
            var deletionHandler = new DriveObjectDeletionHandler(DriveObject.UDevice, WorkingContext, BicoHandler);
            // A type change or deletion of the drive object takes the full refresh path. Only
            // otherwise are the given parameters refreshed, so the two branches never both run.
            if (deletionHandler.HasDOBeenTypeChangedOrDeleted(DriveObject, filterParameters))
            {
                deletionHandler.RefreshBicoConnectionsOnDODeletionAndTypeChange();
            }
            else
            {
                this.UpdateBicoConnections(filterParameters);
            }
        }

        /// <summary>
        /// Synchronizes bico connections from given bico parameters connected to their
        /// respective Bico partners in the core model.
        /// </summary>
        /// <param name="changedParameters">
        /// list of parameters which require updatation of their
        /// connections in our core model.
        /// </param>
        public void OnBicoChanged(IEnumerable<DccParameterIdentifier> changedParameters)
        {
            // The identifiers are passed straight through, without the sink filtering that
            // UpdateBicoConnections applies.
            this.BicoConnectionRefresher.RefreshConnectionsForGivenSinks(DriveObject.CoreObject, changedParameters);
        }

        /// <summary>
        /// Synchronized the Bico connections in the Write mode when Structural Changes occur.
        /// </summary>
        /// <param name="structChangeNotification">reason for refreshing bico connections</param>
        public void OnParameterStructureChangedWriteMode(DccAcxReasonedNotification structChangeNotification)
        {
            if (structChangeNotification == null)
            {
                return;
            }

            // In write mode only a deletion acts. Connections are refreshed first, then unused
            // instance objects of the drive object are cleaned up.
            switch (structChangeNotification.Reason)
            {
                case DccAcxChangedReason.ParameterDeleted:
                    BicoHandler.RefreshConnections(DriveObject);
                    LibraryHelpers.CleanupUnusedInstanceObjects(DriveObject);
                    break;
                case DccAcxChangedReason.New:
                case DccAcxChangedReason.ParameterDataType:
                case DccAcxChangedReason.ParameterDefaultValue:
                default:
                    break;
            }
        }

        /// <summary>
        /// Refresh Bico connections for a UDriveObject in Online mode, caused either by
        /// parameter changed or assignment handler.
        /// </summary>
        /// <param name="filterParameters">
        /// list of parameters which newly defined connected partners,
        /// but not yet have their connections in our core model.
        /// </param>
        public virtual void UpdateBicoConnections(IEnumerable<DccParameterIdentifier> filterParameters)
        {
            // Only parameters whose description marks them as bico sinks reach the refresher.
            var sinkParams = this.GetChangedBicoSinks(filterParameters);
            if (sinkParams == null)
            {
                return;
            }

            this.BicoConnectionRefresher.RefreshConnectionsForGivenSinks(DriveObject.CoreObject, sinkParams.Select(parameter => parameter.DccParameterIdentifier));
        }

        /// <summary>
        /// Gets the changed bico sink parameters
        /// </summary>
        /// <param name="filterParameters">
        /// contains list of parameters for which we are synchronizing Bico connections,
        /// e.g. the list of changed bico parameters from <code>OnParameterValueChanged()</code>
        /// </param>
        /// <returns>List of Bico sink parameters.</returns>
        private List<IDccParameter> GetChangedBicoSinks(IEnumerable<DccParameterIdentifier> filterParameters)
        {
            var parameterList = this.GetChangedParameters(filterParameters);
            if (parameterList == null)
            {
                return null;
            }

            // Copying into a list runs the lazy Where once, so IsBicoSink is evaluated a single
            // time per parameter.
            return new List<IDccParameter>(parameterList.Where(this.IsBicoSink));
        }

        /// <summary>
        /// Checks whether given parameter is a bico sink
        /// </summary>
        /// <param name="sinkParameter">Parameter to check whether it is a bico sink</param>
        /// <returns>True, if the parameter is a bico sink</returns>
        private bool IsBicoSink(IDccParameter sinkParameter)
        {
            // Null entries from the job provider count as non-sinks and are dropped.
            return sinkParameter != null && sinkParameter.DccParameterDescription.IsBicoSink;
        }

        /// <summary>
        /// Gets the changed parameters for this DO from the Job Provider.
        /// </summary>
        /// <param name="filterParameters">Parameters to filter in our core model</param>
        /// <returns> List of parameters which have changed in this DO</returns>
        private IEnumerable<IDccParameter> GetChangedParameters(IEnumerable<DccParameterIdentifier> filterParameters)
        {
            // Resolves the drive object's core object as a parameter job provider. Null means it
            // offers none, and this method then returns null.
            var parameterJobProvider = this.WorkingContext.LoadService<IDriveObjectServiceResolver>().GetDriveObjectAs<IDccParameterJobProvider>(DriveObject.CoreObject);
            if (parameterJobProvider == null)
            {
                return null;
            }

            // Result blocks until the parameter query has finished, so callers always get a
            // completed collection.
            return parameterJobProvider.GetParametersSync(new DccParameterFilter(filterParameters)).Result;
        }
    }
}
