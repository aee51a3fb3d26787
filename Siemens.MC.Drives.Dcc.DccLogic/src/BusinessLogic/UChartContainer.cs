using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.SdrServices;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using static Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.ParameterHandler;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.Automation.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Represents a UChartContainer
    /// </summary>
    internal class UChartContainer : IChartContainer, IChildCreator<IChart>
    {
        /// <summary>
        /// The type of the domain object a chart container wraps: the drive object's resource.
        /// </summary>
        internal const int TypeOaObject = DomainObjectIds.Resource.Type;

        /// <summary>
        /// The IDomainObject corresponding to this UChartContainer
        /// </summary>
        private readonly IDomainObject m_Resource;

        /// <summary>
        /// The IDomainObject corresponding to the Declarations of this UChartContainer
        /// </summary>
        public IDomainObject Declarations
        {
            get
            {
                // Resolved through the link on every access; Programs, NumberOfCharts and
                // BlockTypes all go through it.
                return m_Resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations);
            }
        }

        /// <summary>
        /// The IDomainObject corresponding to this UChartContainer
        /// </summary>
        public IDomainObject DomainObject
        {
            get
            {
                return m_Resource;
            }
        }

        /// <summary>
        /// Returns a collection that contains the UTasks present in this UChartContainer
        /// </summary>
        public IEnumerable<IDomainObject> Tasks
        {
            get
            {
                return m_Resource.EnumerateLinkedObjects(DomainObjectIds.Resource.Relations.Tasks);
            }
        }

        /// <summary>
        /// Returns a collection that contains the UCharts present in this UChartContainer
        /// </summary>
        public IEnumerable<IChart> Charts
        {
            get
            {
                return RootUCharts;
            }
        }

        /// <summary>
        /// Returns a collection that contains the UProgram present in this UChartContainer
        /// </summary>
        public IEnumerable<IDomainObject> Programs
        {
            get
            {
                // Each entry is a chart program linked to the declarations, not a wrapper object.
                return Declarations.EnumerateLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms);
            }
        }

        /// <summary>
        /// Returns all plain (non KnowHowProtected) charts in this UChartContainer
        /// </summary>
        public IEnumerable<UChart> RootPlainUCharts
        {
            get
            {
                return RootUCharts.Where(c => !c.IsChartKnowHowProtected);
            }
        }

        /// <summary>
        /// Returns all KnowHowProtected charts in this UChartContainer
        /// </summary>
        public IEnumerable<UChart> RootKhpUCharts
        {
            get
            {
                return RootUCharts.Where(c => c.IsChartKnowHowProtected);
            }
        }

        /// <summary>
        /// Returns all charts in this UChartContainer
        /// </summary>
        public IEnumerable<UChart> RootUCharts
        {
            get
            {
                // Deferred query: every enumeration builds new UChart wrappers, so
                // RootPlainUCharts and RootKhpUCharts each walk Programs again.
                return from program in Programs select new UChart(program);
            }
        }

        /// <summary>
        /// Gets the Number of Charts present in this UChartContainer
        /// </summary>
        public int NumberOfCharts
        {
            get
            {
                // Counts the links directly without creating chart wrappers.
                return Declarations.GetLinkedObjectCount(DomainObjectIds.Declarations.Relations.OrderedPrograms);
            }
        }

        /// <summary>
        /// Returns a GUID for the instance. Used to identify the DCC project in ExpertS
        /// </summary>
        public Guid InstanceGuid
        {
            get
            {
                // The result is the XOR of all chart parameter GUIDs, byte by byte, so it does not
                // depend on chart order. For one byte, 0x0F from one chart and 0xF0 from another
                // give 0xFF. Two charts with the same parameter GUID cancel each other out.
                byte[] guidData = new byte[16];
                foreach (IDomainObject program in Programs)
                {
                    UChart chart = new UChart(program);
                    byte[] paramGuidData = chart.ParameterGuid.ToByteArray();
                    // Guid.ToByteArray always yields 16 bytes, so the index stays inside the
                    // buffer.
                    for (int i = 0; i < paramGuidData.Length; i++)
                    {
                        guidData[i] = (byte)(guidData[i] ^ paramGuidData[i]);
                    }
                }
                return new Guid(guidData);
            }
        }

        /// <summary>
        /// Returns all FunctionBlocks in this UChartContainer
        /// </summary>
        public IEnumerable<IDomainObject> BlockTypes
        {
            get
            {
                return Declarations.EnumerateLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits,
                    new TypeCondition(DomainObjectIds.FunctionBlock.Type));
            }
        }

        /// <summary>
        /// Gets a FunctionBlock with the specified name from the UChartContainer.
        /// </summary>
        /// <param name="name">The name of the FunctionBlock to return.</param>
        /// <returns>The FunctionBlock with the specified name if a matching FunctionBlock could be found, otherwise null.</returns>
        public UBlockType GetBlockTypeOfName(string name)
        {
            // Matches only objects of type FunctionBlock with exactly this name.
            IDomainObject functionBlock = Declarations.LookupChild(new int[] { DomainObjectIds.FunctionBlock.Type }, name);
            return functionBlock != null ? new UBlockType(functionBlock) : null;
        }

        /// <summary>
        /// Returns a collection that contains the FunctionBlocks present in this NodeUChartsContainer
        /// </summary>
        public IEnumerable<UBlockType> UBlockTypes
        {
            get
            {
                return from item in BlockTypes select new UBlockType(item);
            }
        }

        /// <summary>
        /// Returns the IDomainObject where the FunctionCharts-Data of this UChartContainer is stored
        /// </summary>
        public ICoreObject FunctionChartsFolderData
        {
            get
            {
                // A new UProxyData wrapper is built on each access.
                return ProxyData.ParentFolder;
            }
        }

        /// <summary>
        /// Gets the <see cref="UDriveObject"/> of this UChartContainer
        /// </summary>
        public UDriveObject DriveObject
        {
            get
            {
                // Goes through the explicit interface implementation so that both properties
                // return the same decorated object. The cast requires the decorated object to be a
                // UDriveObject; a null result passes through as null.
                return (UDriveObject)((IChartContainer)this).DriveObject;
            }
        }

        /// <summary>
        /// Returns the (Dcc) DriveObject of the specified chart container
        /// </summary>
        /// <returns></returns>
        IDriveObject IChartContainer.DriveObject
        {
            get
            {
                IWorkingContext workingContext = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContext(DomainObject);
                ICoreObject driveCoreObject = GetDriveObject(workingContext).CoreObject;
                // The service provider is resolved for the drive of this container, which the
                // lambda captures.
                Common.IBusinessLogicServiceProviderQuarantine hackIn = TargetSystemResolver.HackInBLServiceProvider(workingContext, () => driveCoreObject);
                IESObjectWrapperFactory objectWrapperFactory = hackIn.GetService<Common.ESAdapter.IESObjectWrapperFactory>();
                IDccObjectBLFactory dccObjectBLFactory = hackIn.GetService<IDccObjectBLFactory>();
                // The wrapper is created first and then decorated. Either "as" cast yields null if
                // the object has a different type.
                IDriveObject result = objectWrapperFactory.CreateDccObject(driveCoreObject) as IDriveObject;
                result = dccObjectBLFactory.DecorateObject(result) as IDriveObject;
                return result;
            }
        }

        /// <summary>
        /// Returns the UProxyData of this UChartContainer
        /// </summary>
        public UProxyData ProxyData
        {
            get
            {
                return new UProxyData(((IBrowsingMaster)m_Resource).ProxyCoreObject);
            }
        }

        /// <summary>
        /// Returns the CoreObject of the UndoRedoRegister of this UChartContainer
        /// </summary>
        public ICoreObject UndoRedoRegister
        {
            get
            {
                return ((ILinkableObject)m_Resource).ExternalCoreObject;
            }
        }

        /// <summary>
        /// The TimeSlices at this UChartContainer.
        /// </summary>
        public Dictionary<int, string> TimeSliceValuesAndTexts
        {
            get
            {
                // The table is stored as serialized binary in the custom attribute set. The getter
                // expects the attribute to be present and to hold binary data.
                ICustomAttributeSet attributeSet = m_Resource.GetCustomAttributeSet(DomainObjectIds.Common.AttributeSets.TargetAttributes);

                return FromArray((attributeSet.GetAttribute(SinamicsTargetAttributes.s_TimeSliceIdsAndText) as IBinaryData).ReadToArray());
            }

            set
            {
                // Each set replaces the whole stored table.
                byte[] binaryData = ToArray(value);
                m_Resource.GetCustomAttributeSet(DomainObjectIds.Common.AttributeSets.TargetAttributes).SetAttribute(SinamicsTargetAttributes.s_TimeSliceIdsAndText, binaryData);
            }
        }

        //Gets the dcb type catalog of the containers drive.
        internal DcbTypeCatalog DcbTypeCatalog
        {
            get
            {
                // The catalog is looked up from the provider on every access, not cached here.
                return DcbTypeCatalogProvider.GetCatalog(this.DomainObject);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this chart container contains any know-how protected dynamic chart.
        /// </summary>
        internal bool ContainsKHPdChart
        {
            get
            {
                // Stops at the first know-how protected chart.
                return this.RootUCharts.Any(chart => chart.IsChartKnowHowProtected);
            }
        }

        #region Private Properties

        private IDcbTypeCatalogProvider DcbTypeCatalogProvider
        {
            get { return Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IDcbTypeCatalogProvider>(Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContext(this.DomainObject)); }
        }
        #endregion

        #region Scenarios
        /// <summary>
        /// Public constructor for UChartContainer.
        /// </summary>
        /// <param name="chartContainer">The chartContainerObject used for the creation of the UChartContainer</param>
        public UChartContainer(IDomainObject chartContainer)
        {
            // A null argument also raises ArgumentException, not ArgumentNullException.
            if (chartContainer == null || chartContainer.GetObjectType().Id != DomainObjectIds.Resource.Type)
                throw new ArgumentException("ChartContainer must be a Resource object!");

            m_Resource = chartContainer;
        }

        /// <summary>
        /// Tries to find a parent domain object of the supplied one that points to a ChartContainer.
        /// </summary>
        /// <param name="anyDomainObject">Domain object with parents.</param>
        /// <returns>The innermost ChartContainer for the DomainObject.</returns>
        /// <exception cref="System.ArgumentException">If payload is null or no ChartContainer could be retrieved.</exception>
        public static UChartContainer GetUChartContainer(IDomainObject anyDomainObject)
        {
            if (anyDomainObject == null)
                throw new ArgumentException("payload argument cannot be null!");

            // Returns the object itself if it is already a Resource; otherwise it returns the
            // nearest Resource ancestor. It throws when the root is reached without one.
            while (anyDomainObject.GetObjectType().Id != DomainObjectIds.Resource.Type)
            {
                anyDomainObject = anyDomainObject.GetParent();
                if (anyDomainObject == null)
                    throw new System.ArgumentException("ChartContainer cannot be created!");
            }
            return new UChartContainer(anyDomainObject);
        }

        /// <summary>
        /// Returns a collection that contains the FunctionBlocks contained in the specified list of type names.
        /// </summary>
        /// <param name="typeNames">List of type names for which the corresponding FunctionBlocks should be returned.</param>
        /// <returns>A collection of the FunctionBlocks that match the specified list of type names.</returns>
        public IEnumerable<UBlockType> GetBlockTypesByName(params string[] typeNames)
        {
            // The names are combined with OR, and the result is ANDed with the FunctionBlock type
            // check.
            Condition filter = BuildValueCondition(typeNames);
            return Declarations.EnumerateLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits,
                    new AndCondition(new TypeCondition(DomainObjectIds.FunctionBlock.Type), filter))
                .Select(functionBlockDomainObject => new UBlockType(functionBlockDomainObject));
        }

        /// <summary>
        /// Get the run-time group of a chart by the chart's name.
        /// </summary>
        /// <param name="chartName">Name of the chart whose run-time group should be returned.</param>
        /// <returns>The run-time group of a chart with the specified name if such a chart could be found; otherwise null.</returns>
        public IDomainObject GetRuntimeGroup(string chartName)
        {
            // The name lookup ignores case, see GetChartByName.
            IDomainObject chartObject = GetChartByName(chartName);
            if (chartObject != null)
            {
                UChart chart = new UChart(chartObject);
                return chart.DefaultRuntimeGroup;
            }
            return null;
        }

        /// <summary>
        /// Gets all charts of this project.
        /// </summary>
        /// <param name="collectionParams">Specifies which results should be included.</param>
        /// <returns>Returns the charts matching the specified criteria.</returns>
        public IDomainObjectCollection GetCharts(DomainCollectionParams collectionParams)
        {
            return (this.Declarations).GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms, collectionParams);
        }

        ///<inheritdoc/>
        public UChart GetChartById(ushort chartId, IWorkingContext workingContext)
        {
            // Returns the first chart whose RootChartId matches, or null if none does.
            return this.RootUCharts.FirstOrDefault((chart) => chart.RootChartId == chartId);
        }

        /// <summary>
        /// This is the create method of DccLogic, which is called by framework DI mechanism.
        /// </summary>
        /// <param name="workingContext">IWorkingContext</param>
        /// <returns></returns>
        public IEsResult OnCreate(IWorkingContext workingContext)
        {
            IEsResult result = SinamicsResult.Ok;

            // Chart ids are set up before any other step of container creation.
            new ChartIdHandler(m_Resource).OnCreateChartContainer();
            // Resolved once here; the property builds a new decorated object on every access.
            UDriveObject driveObject = DriveObject;

            // Activate the DriveObjects dcb lib.
            DcbLibOaActivator dcbLibOaActivator = new DcbLibOaActivator(workingContext, driveObject.CoreObject);
            // The drive's block library is activated before parameters and pins are processed.
            dcbLibOaActivator.EnsureActivatedDcbLib();

            // Processes all existing params and pins:
            ParameterHandler paramHandler = ParameterHandler.GetInstance(workingContext, driveObject.CoreObject, false);
            // The time slice update below reads this handler's parameter manager, so the pin map
            // is initialized first.
            paramHandler.InitParameterPinMap();

            // Update Time Slices
            RtgTimeSliceSettings.UpdateTimeSliceValuesAndTexts(paramHandler.GetParameterManager(), this);

            // Create an empty Undo/Redo object structure:
            ICoreObject undoRedoRegister = DccUndoRedoRegister.CreateInstance(driveObject.CoreObject.Context, driveObject.CoreObject);
            // Stored as the external core object; UndoRedoRegister reads it back, and OnDelete
            // deletes it.
            ((ILinkableObject)m_Resource).ExternalCoreObject = undoRedoRegister;
            return result;
        }

        /// <summary>
        /// Called when UChartContainer is deleted.
        /// </summary>
        /// <param name="workingContext">IWorkingContext</param>
        /// <param name="parameterChangeNotifier">An instance of class ParameterChangeNotifier to notify if any parameter association is affected after charts are deleted.</param>
        /// <returns></returns>
        public IEsResult OnDelete(IWorkingContext workingContext, ParameterChangeNotifier parameterChangeNotifier)
        {
            IEsResult result = SinamicsResult.Ok;

            // OnDelete call of all Charts has to be called explicitly because the
            // OnDelete operation is not called automatically.
            foreach (var chart in this.Programs)
            {
                UChart uChart = new UChart(chart);
                uChart.OnDelete(workingContext, parameterChangeNotifier);
            }

            // Clear the context data of all charts:
            this.GetUDccChartContainerData().Delete();

            // Delete the UR object from OA:
            UndoRedoRegister.Delete();

            //Unload dcb library object for this drive object.
            DcbTypeCatalogProvider.UnloadCatalog(this.m_Resource);

            //Remove instance of parameter handler.
            ParameterHandler.RemoveInstance(DriveObject.CoreObject);

            return result;
        }

        /// <summary>
        /// Returns a chart with a given name.
        /// </summary>
        /// <param name="chartName">Name of the requested chart.</param>
        /// <returns>Requested chart. Null if chart with given name does not belong to the Container.</returns>
        public IDomainObject GetChartByName(string chartName)
        {
            // The comparison ignores case and returns the first match; null if no chart has the
            // name.
            return Programs.FirstOrDefault(chart => chart.Name.Equals(chartName, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the DccParameterNumberSet containing all parameters (ExpertList, DescriptionParameters, CDP) which are defined by charts in this ChartContainer
        /// </summary>
        /// <param name="workingContext"></param>
        /// <returns></returns>
        public DccParameterNumberSet CollectDefinedParams(IWorkingContext workingContext)
        {
            var paramNos = new DccParameterNumberSet();

            foreach (var prog in this.Programs)
            {
                UChart chart = new UChart(prog);
                // A chart being copied adds no parameters to the set.
                if (chart.IsCopying)
                {
                    continue;//skip during copy process
                }
                ParameterDescriptionProvider provider = new ParameterDescriptionProvider(this.DriveObject.CoreObject, chart.Name,
                      workingContext);

                var allParamDescriptions = provider.GetDescriptions();

                foreach (var paramNumberDesc in allParamDescriptions)
                {
                    paramNos.Add(paramNumberDesc.Key);
                }
            }
            return paramNos;
        }
        #endregion

        #region IChildCreator<IChart> Member

        object IChildCreator<IChart>.CreateChild(out IChart chart, ChildResolutionInformation<IChart> childResolutionInformation)
        {
            // The out parameter is assigned first so that it is null on the failure return.
            chart = null;
            IEsResult result;
            IDomainObject chartProgram;
            //This method is called only once while creating a new chart
            //So Smart Id creation and increment will result in only one id increment of the chart
            result = UChart.CreateChart(Declarations, out chartProgram);
            if (!result.IsOK)
                return result;

            chart = new UChart(chartProgram);
            return result;
        }

        #endregion

        #region IDccObject Member

        public bool IsDeleted
        {
            get { return m_Resource.IsDeleted; }
        }

        public object Delete()
        {
            return m_Resource.Delete();
        }

        #endregion

        #region ILayeredLogic<IChartContainer> Member

        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IChartContainer
        {
            // Returns null when this instance is not of the requested type.
            return (this as TSoughtImplementation);
        }

        #endregion

        #region Internal Support Members
        internal static bool IsChartContainer( IDomainObject domainObject)
        {
            return domainObject.IsTypeOf(DomainObjectIds.Resource.Type);
        }

        internal void ApplyNVRamWorkaround(
            IWorkingContext workingContext)
        {
            foreach (UChart chart in this.RootUCharts)
            {
                chart.ApplyNVRamWorkaround(workingContext);
            }
        }
        #endregion

        #region Private Utilities
        internal UDccChartContainerData GetUDccChartContainerData()
        {
            // Creates the container data on the drive object if it does not exist yet.
            return DriveObject.GetOrCreateDccChartContainerData();
        }

        /// <summary>
        /// Gets the target for the current DomainObject
        /// </summary>
        private UDriveObject GetDriveObject(IWorkingContext workingContext)
        {
            var fchFrame = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadFunctionChartsFrame(workingContext);
            return new UDriveObject(fchFrame.GetTarget(m_Resource));
        }

        /// <summary>
        /// Builds up the condition used by method GetBlockTypesByName.
        /// </summary>
        private static Condition BuildValueCondition(string[] typeNames)
        {
            // Returns null for an empty array. For three names A, B and C the result nests to the
            // left: Or(Or(Name=A, Name=B), Name=C).
            Condition valueCondition = null;

            // Build up a condition consisting of multiple conditions connected by an or operator.
            foreach (string typeName in typeNames)
            {
                ValueCondition valueCondition2 = new ValueCondition(DomainObjectIds.Common.Attributes.Name, Comparison.Equal, typeName);

                // First condition.
                if (valueCondition == null)
                {
                    valueCondition = new ValueCondition(DomainObjectIds.Common.Attributes.Name, Comparison.Equal, typeName);
                }
                else
                {
                    valueCondition = new OrCondition(valueCondition, valueCondition2);
                }
            }

            return valueCondition;
        }

        private static byte[] ToArray(IDictionary<int, string> enumValueStrings)
        {
            // use dictionary with key as int always. otherwise it will be an issue later unserializing it back
            // dictionary serialized can't be unserialized back as a different dictionary type
            var enumValueStrsCopy = new Dictionary<int, string>(enumValueStrings);
            var btFmt = new BinaryFormatter();
            var ms = new MemoryStream();
            btFmt.Serialize(ms, enumValueStrsCopy);
            // MemoryStream.ToArray returns everything written, regardless of the current position.
            return ms.ToArray();
        }
        private static Dictionary<int, string> FromArray(byte[] arr)
        {
            var memoryStream = new MemoryStream();
            var binaryFormatter = new BinaryFormatter();
            // Only the types listed in TimeSliceDictionaryBinder can be bound during
            // deserialization.
            binaryFormatter.Binder = new TimeSliceDictionaryBinder();
            memoryStream.Write(arr, 0, arr.Length);
            // Writing leaves the position at the end, so the stream is rewound before reading.
            memoryStream.Position = 0;
            // If the top-level object is another allowed type, the "as" cast yields null.
            return binaryFormatter.Deserialize(memoryStream) as Dictionary<int, string>;
        }

        /// <summary>
        /// Restricts deserialization of the time slice data to the types of a Dictionary&lt;int, string&gt;.
        /// </summary>
        private sealed class TimeSliceDictionaryBinder : SerializationBinder
        {
            /// <summary>
            /// The comparer type is listed because a serialized Dictionary carries its comparer.
            /// </summary>
            private static readonly Type[] s_AllowedTypes =
            {
                typeof(Dictionary<int, string>),
                typeof(KeyValuePair<int, string>),
                typeof(KeyValuePair<int, string>[]),
                EqualityComparer<int>.Default.GetType()
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Because throwOnError is false, an unresolvable name gives null, and that case is
                // rejected too.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !s_AllowedTypes.Contains(type))
                    throw new SerializationException("Unexpected type in time slice data: " + typeName);
                return type;
            }
        }
        #endregion
    }
}
