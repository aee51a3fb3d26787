/*
 * Keeps Session pointing at the OMS client session whose server session object has been uploaded,
 * and reports each change through PropertyChanged. The upload runs on every connect, and also at
 * construction if the session is already connected. A disconnect clears Session to null.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using System.ComponentModel;
using ClientSession = Siemens.Automation.OMSPlus.Managed.ClientSession;

namespace Siemens.Welrator.PlcSim.VariableService.Implementation
{
    /// <summary>
    /// Manages the initialization of TIS and uploads the server session.
    /// </summary>
    public class TisInitializer : INotifyPropertyChanged
    {
        private readonly OmsSession OmsSession;

        private ClientSession session;

        public TisInitializer(OmsSession omsSession)
        {
            this.RegisterSingleton();

            this.OmsSession = omsSession;
            this.OmsSession.Connected += UploadServerSession;
            this.OmsSession.Disconnected += () =>
            {
                // Setting Session to null also raises PropertyChanged, so listeners learn that the
                // session is gone.
                this.Session = null;
            };
            // Connected only covers later connections, so an already open session is uploaded here.
            if (this.OmsSession.IsConnected())
                UploadServerSession();
        }

        public ClientSession Session
        {
            get {
	return this.session;
}
            private set
            {
	// Assigning an equal value is ignored, so uploading the same session again raises no second
	// notification.
	if (object.Equals(this.session, value))
                    return;
	this.session = value;
	this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Session)));
}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void UploadServerSession()
        {
            var uploader = new ObjectUploader(this.OmsSession.Current);
            uploader.Upload(this.OmsSession.Current.ServerSessionRID.RID);
            // Session is published only after Upload returns. Listeners therefore never see a
            // session before its server session object has been uploaded, and if Upload throws,
            // Session keeps its previous value.
            this.Session = this.OmsSession.Current;
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
