// Stand-in for the drive-configuration host (Siemens.MC.Drives.Acx, outside host): what its hardware catalog and its
// drive-object services do for the DCC parts. A host command puts a SINAMICS device into the project (device, control
// unit, drive objects as core objects in the project's hardware context, registered with AcxObjectModel; control unit
// and drive objects are core targets); each drive object gets the host's DCC part manager, which keeps the DCC parts
// (one per chart) as core objects below the drive object. The project has no user administration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Acx
{
    /// <summary>
    /// The drive host as a DLC: it resolves the services of drive objects (IDriveObjectServiceResolver) and
    /// serves the host command that adds a drive (a device with its control unit and drive objects):
    ///     Siemens.MC.Drives.Acx.AddDrive name=Drive_1 [driveObjects=DO_1,DO_2]
    /// and the user's choice in the next BICO dialog (UI.Dcc.Interfaces.BicoControl.DccBicoControl), a drive object's parameter:
    ///     Siemens.MC.Drives.Acx.AnswerBicoDialog parameter=21520 @Drive_1/DO_2
    /// </summary>
    public class DriveHost : ServiceDlc, ICommandTarget, IDriveObjectServiceResolver, BusinessLogic.Dcc.Interfaces.Umac.IDccPrivilegeChecker
    {
        public const string s_AddDriveCommand = "Siemens.MC.Drives.Acx.AddDrive";
        public const string s_AnswerBicoDialogCommand = "Siemens.MC.Drives.Acx.AnswerBicoDialog";

        private const int c_DeviceType = 0x7A0001;
        private const int c_ControlUnitType = 0x7A0002;
        private const int c_DriveObjectType = 0x7A0003;
        internal const int c_DccPartType = 0x7A0004;

        /// <summary>The project's hardware context, which holds the devices (below the project's root object).</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<CorePersistence, CoreContext> s_HardwareContexts =
            new System.Runtime.CompilerServices.ConditionalWeakTable<CorePersistence, CoreContext>();

        private static readonly DriveObjectServiceResolver s_Services = new DriveObjectServiceResolver();

        /// <summary>The host's table of drive-object services (one for every working context).</summary>
        public static DriveObjectServiceResolver Services => s_Services;

        public T GetDriveObjectAs<T>(ICoreObject driveObject) => s_Services.GetDriveObjectAs<T>(driveObject);

        /// <summary>The host's user administration: the project has none, so its user may configure the drives.</summary>
        public bool? IsCurrentUserInRoleConfigureDrive() => true;

        /// <summary>The host's device items that hold charts (control unit, drive objects) are core targets of the project's meta model.</summary>
        public override bool Attach(IWorkingContext workingContext)
        {
            var persistence = (CorePersistence)workingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence");
            TypeOf(persistence, c_ControlUnitType, "Siemens.MC.Drives.Acx.ControlUnit");
            TypeOf(persistence, c_DriveObjectType, "Siemens.MC.Drives.Acx.DriveObject");
            // a drive object aggregates its DCC chart container (DriveObject2DccChartContainer; the container's DccChartContainer2DriveObject)
            persistence.CoreMeta.RegisterChildRelation(new RelationId(10739969), new TypeId(10686465));
            persistence.CoreMeta.RegisterInverse(new RelationId(10739969), new RelationId(10735873));
            return base.Attach(workingContext);
        }

        public bool IsResponsible(ICommand command) => command != null && (command.CommandID == s_AddDriveCommand || command.CommandID == s_AnswerBicoDialogCommand);

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NotUndoable;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = new MultiLanguageString("Add a SINAMICS drive");
            detailedDescription = simpleDescription;
            tooltipText = simpleDescription;
        }

        public CommandResult Execute(ICommand command)
        {
            if (command.CommandID == s_AnswerBicoDialogCommand)
            {
                object driveObject = command.CommandObjects?.Count > 0 ? command.CommandObjects[0] : null;
                driveObject = driveObject as ICoreObject ?? (driveObject as IServiceProvider)?.GetService(typeof(ICoreObject));
                UI.Dcc.Interfaces.BicoControl.DccBicoControl.Answers.Enqueue(new KeyValuePair<ICoreObject, DccParameterIdentifier>((ICoreObject)driveObject,
                    new DccParameterIdentifier(Convert.ToUInt16(command.Arguments["parameter"]))));
                return command.CommandResult = new CommandResult(CommandReturnCodes.Success);
            }
            string name = command.Arguments["name"] as string;
            if (string.IsNullOrEmpty(name))
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.Failed, "the drive needs a name (name=...)");
            }

            object driveObjectNames = command.Arguments["driveObjects"];
            IEnumerable<string> names = driveObjectNames as IEnumerable<string>
                ?? (driveObjectNames as string)?.Split(',')
                ?? new[] { "DO_1" };
            ICoreObject device = AddDrive(command.WorkingContext, name, names.Select(n => n.Trim()).Where(n => n.Length > 0).ToList());
            return command.CommandResult = new CommandResult(CommandReturnCodes.OKWithModification, device);
        }

        /// <summary>
        /// Adds the device under the project's root: the control unit (drive object number 1, also the main
        /// non-programmable target) and one drive object per name (numbers 2, 3, ...).
        /// </summary>
        public static ICoreObject AddDrive(IWorkingContext workingContext, string name, IList<string> driveObjectNames)
        {
            var persistence = (CorePersistence)workingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence");
            ICoreObject root = ((CoreContext)persistence.ProjectContext).EnvironmentRootObject;
            ICoreContext context = s_HardwareContexts.GetValue(persistence, p => new CoreContext(p, EnvironmentType.Hardware) { EnvironmentRootObject = root });

            ICoreObject device = Create(persistence, context, c_DeviceType, "Siemens.MC.Drives.Acx.SinamicsDevice", root, name);
            AcxObjectModel.Register(device, AcxObjectKind.Device, null, 0, "SINAMICS");

            ICoreObject controlUnit = Create(persistence, context, c_ControlUnitType, "Siemens.MC.Drives.Acx.ControlUnit", device, "Control_Unit");
            ((ICoreAttributes)controlUnit.GetAttributeSet(typeof(ICoreAttributes))).Subtype = "AcxSinamics.CU.240E-2";
            AcxObjectModel.Register(controlUnit, AcxObjectKind.MainNonProgrammableTarget, device, 1, "CU");
            ((CoreObject)controlUnit).SetAttributeValue("Siemens.MC.Drives.Acx.Model.IMddAttributeSet", BusinessLogic.Dcc.DccSdrServiceAccessor.s_NodeTypeAttribute, (ushort)NodeIdentification.CU310_2PN);
            var bico = new DccBicoServer();
            RegisterDriveObject(workingContext, controlUnit, "CU", bico);

            ushort number = 2;
            foreach (string driveObjectName in driveObjectNames)
            {
                ICoreObject driveObject = Create(persistence, context, c_DriveObjectType, "Siemens.MC.Drives.Acx.DriveObject", device, driveObjectName);
                ((ICoreAttributes)driveObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype = "AcxSinamics.DO.SERVO";
                AcxObjectModel.Register(driveObject, AcxObjectKind.DriveObject, controlUnit, number++, "SERVO");
                RegisterDriveObject(workingContext, driveObject, "SERVO", bico);
            }

            return device;
        }

        /// <summary>The drive object's services (the device's BICO server among them) and its type name (in the host's expando attributes).</summary>
        private static void RegisterDriveObject(IWorkingContext workingContext, ICoreObject driveObject, string typeName, DccBicoServer bico)
        {
            ((CoreObject)driveObject).SetAttributeValue("Siemens.MC.Drives.Acx.Model.IPersistentExpandoAttributeSet", "TypeName", typeName);
            var parameters = (BusinessLogic.Dcc.DccParameterManager)new BusinessLogic.Dcc.DccParameterManagerFactory().CreateDccParameterManager(driveObject);
            s_Services.Register(driveObject, new DccChartDoPartManager(driveObject, workingContext, parameters));
            s_Services.Register(driveObject, parameters);
            s_Services.Register(driveObject, bico);
        }

        /// <summary>The host's object type of that id, registered with the project's meta model on first use.</summary>
        internal static IObjectTypeInfo TypeOf(CorePersistence persistence, int typeId, string typeName)
        {
            IObjectTypeInfo type = persistence.CoreMeta.GetObjectType(new TypeId(typeId));
            bool isTarget = typeId == c_ControlUnitType || typeId == c_DriveObjectType;
            return type != null && type.FullName == typeName ? type : persistence.CoreMeta.RegisterObjectType(new TypeId(typeId), typeName,
                isTarget ? (ObjectTypeInfo)persistence.CoreMeta.GetObjectType(CoreTarget.TypeId) : null);
        }

        private static ICoreObject Create(CorePersistence persistence, ICoreContext context, int typeId, string typeName, ICoreObject parent, string name)
        {
            IObjectTypeInfo type = TypeOf(persistence, typeId, typeName);
            ICoreObject coreObject = context.CreateInstance(type, parent);
            ((ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes))).Name = name;
            return coreObject;
        }
    }

    /// <summary>
    /// The host's DCC part of a drive object: one part per chart, a core object below the drive object named
    /// after the chart, holding the chart's GUID and id. A part for a name that is taken is refused. The part's
    /// parameters are the drive object's parameters of the chart's descriptions (IDccParameterDescriptionProviderAccessor,
    /// at their default values): created with the part, deleted with it.
    /// </summary>
    public class DccChartDoPartManager : IDccChartDoPartManager, BusinessLogic.Dcc.Interfaces.Utilities.IDcbLibOaActivator
    {
        private readonly ICoreObject m_DriveObject;
        private readonly IWorkingContext m_WorkingContext;
        private readonly BusinessLogic.Dcc.DccParameterManager m_Parameters;

        public DccChartDoPartManager(ICoreObject driveObject, IWorkingContext workingContext, BusinessLogic.Dcc.DccParameterManager parameters)
        {
            m_DriveObject = driveObject;
            m_WorkingContext = workingContext;
            m_Parameters = parameters;
        }

        public IEnumerable<DccPart> Parts => PartObjects().Select(p => new DccPart(p));

        public void CreateDccDriveObjectPart(string chartName, Guid chartGuid, byte chartId, NotificationMode notificationMode)
        {
            if (string.IsNullOrEmpty(chartName))
            {
                throw new ArgumentException("A DCC part needs the chart's name.", nameof(chartName));
            }
            if (FindPart(chartName) != null)
            {
                throw new InvalidOperationException("The drive object " + NameOf(m_DriveObject) + " already has a DCC part for the chart " + chartName + ".");
            }

            var persistence = (CorePersistence)m_DriveObject.Context.Persistence;
            IObjectTypeInfo type = DriveHost.TypeOf(persistence, DriveHost.c_DccPartType, "Siemens.MC.Drives.Acx.DccChartPart");
            ICoreObject part = m_DriveObject.Context.CreateInstance(type, m_DriveObject);
            ((ICoreAttributes)part.GetAttributeSet(typeof(ICoreAttributes))).Name = chartName;
            var data = new DccPart(part) { ChartGuid = chartGuid, ChartId = chartId };
            AcxObjectModel.Register(part, AcxObjectKind.DriveObjectPart, m_DriveObject, chartId, "DCC");

            m_WorkingContext.DlcResolver.TryGet(out IDccParameterDescriptionProviderAccessor descriptions);
            foreach (DccParameterDescriptionHolder description in descriptions.GetProvider(m_DriveObject, chartName).GetDescriptions().Values)
            {
                m_Parameters.CreateDccParameter(chartName, new DccParameterHolder(description, description.DefaultValue), notificationMode);
            }
        }

        public void DeleteDccDriveObjectPart(string chartName, NotificationMode notificationMode)
        {
            ICoreObject part = FindPart(chartName) ?? throw new InvalidOperationException("The drive object " + NameOf(m_DriveObject) + " has no DCC part for the chart " + chartName + ".");
            part.Delete();
            foreach (IDccParameter parameter in m_Parameters.ParametersOf(chartName))
            {
                m_Parameters.DeleteDccParameter(chartName, parameter.DccParameterIdentifier.ParameterNumber, notificationMode);
            }
        }

        public void RenameDccDriveObjectPart(string chartOldName, string chartNewName)
        {
            ICoreObject part = FindPart(chartOldName) ?? throw new InvalidOperationException("No DCC part for the chart " + chartOldName + ".");
            ((ICoreAttributes)part.GetAttributeSet(typeof(ICoreAttributes))).Name = chartNewName;
        }

        public void RenameDccDriveObjectPart(Guid chartGuid, string chartNewName)
        {
            ICoreObject part = PartObjects().FirstOrDefault(p => new DccPart(p).ChartGuid == chartGuid)
                ?? throw new InvalidOperationException("No DCC part for the chart " + chartGuid + ".");
            ((ICoreAttributes)part.GetAttributeSet(typeof(ICoreAttributes))).Name = chartNewName;
        }

        public bool IsDccChartSupportedOnDriveObject() => AcxObjectModel.KindOf(m_DriveObject) == AcxObjectKind.DriveObject || AcxObjectModel.KindOf(m_DriveObject) == AcxObjectKind.MainNonProgrammableTarget;

        public void UpdateChartIdInDccChartPart(Guid chartPartGuid, ushort newChartId)
        {
            ICoreObject part = PartObjects().FirstOrDefault(p => new DccPart(p).ChartGuid == chartPartGuid)
                ?? throw new InvalidOperationException("No DCC part for the chart " + chartPartGuid + ".");
            new DccPart(part).ChartId = newChartId;
        }

        /// <summary>The block library package of the drive: the installed packages are active at once.</summary>
        public string GetActivatedDcblibPath() => null;

        public void EnsureActivatedDcbLib() { }

        public List<IDccOaPackageId> GetDcbStandardLibsThatCanRunOnTheDevice() => BusinessLogic.Dcc.DcbLibraryPackage.RunningOn(GetDriveObjectVersion());

        /// <summary>The DCC version of the drive's firmware (the stand-in's drives run DCC 5.x).</summary>
        public DccVersion GetDriveObjectVersion() => new DccVersion(5, 6, 0, 0);

        private IEnumerable<ICoreObject> PartObjects()
        {
            return AcxObjectModel.Children(m_DriveObject).Where(c => AcxObjectModel.KindOf(c) == AcxObjectKind.DriveObjectPart && !c.IsDeleted);
        }

        private ICoreObject FindPart(string chartName) => PartObjects().FirstOrDefault(p => NameOf(p) == chartName);

        private static string NameOf(ICoreObject coreObject) => ((ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes))).Name;
    }

    /// <summary>The chart data a DCC part keeps (in the part's expando attributes).</summary>
    public class DccPart
    {
        private static readonly Dictionary<ICoreObject, Hashtable> s_Data = new Dictionary<ICoreObject, Hashtable>();

        public DccPart(ICoreObject part)
        {
            Part = part;
        }

        public ICoreObject Part { get; }

        public string ChartName => ((ICoreAttributes)Part.GetAttributeSet(typeof(ICoreAttributes))).Name;

        public Guid ChartGuid
        {
            get => Data["ChartGuid"] is Guid guid ? guid : Guid.Empty;
            set => Data["ChartGuid"] = value;
        }

        public ushort ChartId
        {
            get => Data["ChartId"] is ushort id ? id : (ushort)0;
            set => Data["ChartId"] = value;
        }

        private Hashtable Data
        {
            get
            {
                lock (s_Data)
                {
                    if (!s_Data.TryGetValue(Part, out Hashtable data))
                    {
                        s_Data[Part] = data = new Hashtable();
                    }
                    return data;
                }
            }
        }
    }
}
