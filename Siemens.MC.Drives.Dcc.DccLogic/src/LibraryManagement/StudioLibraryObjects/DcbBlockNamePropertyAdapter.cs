/*
 * Provides the single read-only string property of a DCB block instance, whose value is built
 * fresh on each read from the linked chart and the owning device. The value combines the main
 * non-programmable target's name with the drive object of the first linked chart, if there is one.
 * Browsable and Enable are fixed to true, and the adapter offers no type converter, editor or
 * services.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockNamePropertyAdapter : IPropertyAdapter, IServiceProvider
    {
        private readonly IPropertyContainer m_Owner;
        private readonly ICoreObject m_CoreObject;
        private readonly string m_PropertyName;
        private readonly IWorkingContext m_WorkingContext;

        public DcbBlockNamePropertyAdapter(IWorkingContext workingContext, IPropertyContainer owner, ICoreObject coreObject, string propertyName)
        {
            m_WorkingContext = workingContext;
            m_Owner = owner;
            m_CoreObject = coreObject;
            m_PropertyName = propertyName;
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public bool Browsable => true;

        public bool Enable => true;

        public string PropertyName => m_PropertyName;

        public object PropertyOwner => m_Owner;

        public Type PropertyType => typeof(string);

        /// <summary>
        /// Example: target "T1" and a linked chart whose drive object is "DO1" give "T1/DO1"; with
        /// no linked chart the value is just "T1".
        /// </summary>
        public object PropertyValue
        {
            get
            {
                string chartName = string.Empty;
                // The using block disposes the collection after use, and only its first element is
                // consulted when several objects are linked.
                using (var chartsCollection =
                    m_CoreObject.GetLinkedObjects(ExternalObjectData.LinkableObjects))
                {
                    if (chartsCollection != null && chartsCollection.Count > 0)
                    {
                        // The grandparent of the mapped domain object is taken as the chart
                        // container whose drive object supplies the suffix.
                        var uChart = new UChartContainer(Utilities.MapToDomainObject(chartsCollection[0]).GetParent().GetParent());
                        UDriveObject uDriveObject = uChart.DriveObject;
                        chartName = "/" + uDriveObject.Name;


                    }
                }

                // The device is found from the core object's grandparent, whether or not a chart
                // is linked.
                var uMainNonProgramableTarget = new UMainNonProgramableTarget(DccDeviceNavigation.GetMainNonProgrammableTargetData(m_CoreObject.GetParent().GetParent()));
                
                return uMainNonProgramableTarget.Name + chartName;
            }

            set => throw new NotImplementedException("PropertyValue set not implemented");
        }

        public bool ReadOnly => true;

        public TypeConverter TypeConverter => null;

        public object TypeEditor => null;

        public object GetService(Type serviceType)
        {
            return null;
        }

        public void SetValueWithoutCommand(object value)
        {
            
        }

        /// <summary>
        /// Raises PropertyChanged with an undefined reason, no error info and UpdateControlState
        /// set, and does nothing when no handler is attached.
        /// </summary>
        protected void FirePropertyChangedEvent()
        {
            if (this.PropertyChanged != null)
            {
                PropertyAdapterUpdateEventArgs e = new PropertyAdapterUpdateEventArgs();
                e.ErrorInfo = null;
                e.PropertyChangedReason = PropertyChangedReason.Undefined;
                e.UpdateControlState = true;
                this.PropertyChanged(this, e);
            }
        }
    }
}
