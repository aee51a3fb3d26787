namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.Multiuser.Interfaces;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
    using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
    using Siemens.MC.Drives.Dcc.Ydb;
    using Siemens.Welrator.ES.ErrorHandling;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// A representation of the function block in general.
    /// as well as it's instance on a chart.
    /// This means that attributes of the block type
    /// are mixed with those of the the function block.
    /// The employment of the decorator pattern
    /// provides identical results for either a FB or a chart block.
    /// Attributes of the block type are therefore identical
    /// across charts and views, while FB attributes denote
    /// instance-dependend values.
    /// </summary>
    internal class UBlock : IBlock, IDccStatement, IDccObject, ILayeredLogic<IBlock>, IDeletable
    {
        /// <summary>
        /// A reference to the decorated block.
        /// </summary>
        private readonly IBlock m_DecoratedBlock;

        /// <summary>
        /// The object factory for object instantiation.
        /// </summary>
        private IDccObjectBLFactory m_ObjectFactory;

        /// <summary>
        /// The (engineering) working context.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// The object of the Variable (= statement) as IDomainObject.
        /// </summary>
        private readonly IDomainObject m_VariableRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="UBlock"/> class.
        /// </summary>
        /// <param name="decoratedBlock">A reference to the wrapped Block.</param>
        /// <param name="objectFactory">a reference to the <see cref="DccObjectBLFactory"/></param>
        /// <remarks>
        /// This class is only instantiated by an object factory.
        /// </remarks>
        public UBlock(IBlock decoratedBlock, IDccObjectBLFactory objectFactory)
        {
            m_DecoratedBlock = decoratedBlock;
            m_ObjectFactory = objectFactory;
            // The variable root must be resolved first, because the working context is derived
            // from it.
            m_VariableRoot = HackVariableMemberFromBLBlock(decoratedBlock);
            m_WorkingContext = Utilities.GetWorkingContext(m_VariableRoot);
        }

        /// <summary>
        /// Peels the layers around the core implementation until a type is
        /// reached, where that type implements an interface that matches
        /// the type parameter. This is quite useful when comparing functional
        /// or structural equality, whereas some <see cref="ILayeredLogic<T>"/>
        /// may add functionality but do not attempt to implement the sought
        /// type.
        /// </summary>
        /// <typeparam name="TSoughtImplementation">
        /// Core implementation is desired - matching interface that shall be
        /// returned.
        /// </typeparam>
        /// <returns>
        /// 2nd-layer implementation if registered business logic supports
        /// <see cref="TSoughtImplementation"/>.
        /// 3rd-layer/core implementation otherwise.
        /// </returns>
        public TSoughtImplementation PeelAs<TSoughtImplementation>()
            where TSoughtImplementation : class, IBlock
        {
            // This layer wins when it already matches, so inner layers are reached only for types
            // UBlock does not implement.
            if (this is TSoughtImplementation)
            {
                return this as TSoughtImplementation;
            }

            // The decorated block must implement ILayeredLogic<IBlock>, otherwise the cast throws
            // InvalidCastException.
            return m_DecoratedBlock.PeelAs<TSoughtImplementation>();
        }

        /// <summary>
        /// Gets a reference to a <see cref="IChart"/>.
        /// In this case the chart where the block lives.
        /// </summary>
        /// <returns>a reference to the parent chart.</returns>
        IChart IDccStatement.Chart
        {
            get
            {
                return UChart;
            }
        }

        /// <summary>
        /// Gets the block's pins.
        /// </summary>
        IEnumerable<IPin> IBlock.Pins
        {
            get
            {
                // Must decorate each pin with the logic layer, since for example
                // the type 'CfcObject' does not implement the interface 'CustomAttribute'
                // while the logic layer wrapper of the type does.
                return m_DecoratedBlock.Pins.Select((IPin pin) =>
                {
                    return m_ObjectFactory.DecoratePin(pin);
                });
            }
        }

        #region Statement => Block

        #region Decorations

        /// <summary>
        /// Gets or sets the comment of the block and by extension
        /// of the function block.
        /// </summary>
        public string Comment
        {
            get
            {
                return m_DecoratedBlock.Comment;
            }

            set
            {
                m_DecoratedBlock.Comment = value;
            }
        }

        /// <summary>
        /// Gets or sets the generic pin count of the block.
        /// </summary>
        public ushort GenericPinCount
        {
            get
            {
                return m_DecoratedBlock.GenericPinCount;
            }

            set
            {
                m_DecoratedBlock.GenericPinCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the x-position of the block
        /// in its chart.
        /// </summary>
        public int PositionX
        {
            get
            {
                return m_DecoratedBlock.PositionX;
            }

            set
            {
                m_DecoratedBlock.PositionX = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-position of the block
        /// in its chart.
        /// </summary>
        public int PositionY
        {
            get
            {
                return m_DecoratedBlock.PositionY;
            }

            set
            {
                m_DecoratedBlock.PositionY = value;
            }
        }

        /// <summary>
        /// Gets or sets the partition ID of the block
        /// in its chart.
        /// </summary>
        public byte PartitionId
        {
            get
            {
                return m_DecoratedBlock.PartitionId;
            }

            set
            {
                m_DecoratedBlock.PartitionId = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="IStatement"/> containing this variable.
        /// </summary>
        public IStatement BlockStatement
        {
            get
            {
                return FunctionBlockInvocation as IStatement;
            }
        }
        #endregion

        #region UBlock functionality

        public IDomainObject VariableRoot
        {
            get { return m_VariableRoot; }
        }

        /// <summary>
        /// The invocation statement for this block.
        /// </summary>
        public IDomainObject FunctionBlockInvocation
        {
            get
            {
                return m_VariableRoot.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.AssociatedStatement);
            }
        }

        /// <summary>
        /// The name of the block.
        /// </summary>
        public string Name
        {
            get
            {
                return m_DecoratedBlock.Name;
            }
            set
            {
                // Check if the name contains illegal
                // characters.
                var result = UStatement.ValidateName(value);
                if (!result.IsOK)
                {
                    // ValidateName does not identify all errors that
                    // trigger exceptions when Name is set.
                    throw new Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.FailedResultException(result);
                }

                m_DecoratedBlock.Name = value;
            }
        }

        /// <summary>
        /// The YDB name.
        /// </summary>
        public string YdbName
        {
            get
            {
                // Do no include the root chart
                List<string> path = Path;
                // Dropping index 0 removes the root chart. Example: "Root/Sub/Ramp" becomes
                // "sub/ramp".
                path.RemoveAt(0);
                return string.Join("/", path.ToArray()).ToLower(DccConstants.DccCultureInfo);
            }
        }

        /// <summary>
        /// The full path inside the project tree without the drive name and prefixed with an underscore.
        /// </summary>
        public string FullYdbPath
        {
            // Unlike YdbName, this keeps the root chart: "Root/Sub/Ramp" becomes "_root/sub/ramp".
            get { return "_" + this.GetPathString().ToLower(DccConstants.DccCultureInfo); }
        }

        /// <summary>
        /// The type object of the block. This is a variable root
        /// that may only be instantiated with type related property change
        /// restrictions.
        /// </summary>
        public IDomainObject TypeObject
        {
            get
            {
                return m_VariableRoot.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit);
            }
        }

        /// <summary>
        /// Gets the OA descriptor if the block belongs to a library.
        /// </summary>
        public DccOaApplicationDescriptor OaDescriptor
        {
            get
            {
                return UBlockType.ULibrary?.OaDescriptor;
            }
        }

        /// <summary>
        /// The specific block type of this block.
        /// It is the central point, where type dependent attributes are mixed with
        /// instance specific attributes (Function blocks)
        /// </summary>
        public UBlockType UBlockType
        {
            get
            {
                return new UBlockType(TypeObject);
            }
        }

        /// <summary>
        /// The block type ID.
        /// </summary>
        public uint BlockTypeId
        {
            get
            {
                return UBlockType.BlockTypeId;
            }
        }

        /// <summary>
        /// The block address identifies the block within the chart where it resides.
        /// This ID is used in the Chart-Ids.
        /// </summary>
        public ushort BlockId
        {
            get
            {
                BlockAddressHandler blockAddressHandler = new BlockAddressHandler(Chart);
                // Value throws InvalidOperationException if this block has no address assigned,
                // for example before OnCreate has run.
                return blockAddressHandler.GetBlockAddress(m_VariableRoot).Value;
            }
        }

        /// <summary>
        /// The chart where the block resides.
        /// </summary>
        public IDomainObject Chart
        {
            get
            {
                // The chart is the grandparent of the variable root; any other owner type yields
                // null, and UChart then wraps null.
                IDomainObject chart = m_VariableRoot.GetParent().GetParent();

                // Chart type id is 6.
                // If the block is not in a chart, e.g. in a sequence, we return null.
                if (chart.GetObjectType().Id != 6)
                {
                    return null;
                }

                return chart;
            }
        }

        /// <summary>
        /// The chart where the block resides.
        /// </summary>
        public UChart UChart
        {
            get
            {
                return new UChart(Chart);
            }
        }

        /// <summary>
        /// Gets the task objects to which the FunctionBlockInvocation is assigned.
        /// </summary>
        public IEnumerable<IDomainObject> AssociatedTasks
        {
            get
            {
                return FunctionBlockInvocation.EnumerateLinkedObjects(DomainObjectIds.FbInvocation.Relations.AssociatedTasks);
            }
        }

        /// <summary>
        /// The maximum of configurable generic pins.
        /// </summary>
        public uint NumberOfMaximalGenericPins
        {
            get
            {
                var dccBlockType = new UBlockType(TypeObject);
                return dccBlockType.NumberofMaximalGenericPins;
            }
        }

        /// <summary>
        /// The number of configured generic pins.
        /// </summary>
        public uint NumberOfGenericPins
        {
            get
            {
                return GenericPinCount;
            }
        }

        /// <summary>
        /// The number of inputPins of a block. Necessary for generic blocks.
        /// </summary>
        public uint NumberofInputPins
        {
            get
            {
                uint numberOfInputPins = 0;

                foreach (var pin in UPins)
                {
                    if (pin.IsInput)
                    {
                        ++numberOfInputPins;
                    }
                }

                return numberOfInputPins;
            }

            set
            {
                IVariable variable = m_VariableRoot as IVariable;
                // value is cast to int, so values above int.MaxValue become negative. A refused
                // count leaves the block unchanged and reports nothing.
                if (variable.CanSetInstanceCount(null, (int)value).IsOK)
                {
                    variable.SetInstanceCount(null, (int)value);
                }
            }
        }

        /// <summary>
        /// Returns the library with the block.
        /// </summary>
        public KeyValuePair<Guid, DccOaApplicationDescriptor> GetLibrary()
        {
            // Requires the block type to have a library: a null ULibrary throws here, while
            // OaDescriptor returns null.
            return new KeyValuePair<Guid, DccOaApplicationDescriptor>(this.UBlockType.ULibrary.OaDescriptor.Guid, this.OaDescriptor);
        }
        #endregion
        #endregion

        #region UBlock auxiliary functionality
        /// <summary>
        /// The drive object holding the block.
        /// </summary>
        public UDriveObject DriveObject
        {
            get { return this.UChart.DriveObject; }
        }

        /// <summary>
        /// The device holding the block.
        /// </summary>
        public UDevice UDevice
        {
            get { return this.DriveObject.UDevice; }
        }

        /// <summary>
        /// The root chart of the block.
        /// </summary>
        public UChart URootChart
        {
            get { return this.UChart.URootChart; }
        }

        /// <summary>
        /// The block's path as list.
        /// </summary>
        public List<string> Path
        {
            get
            {
                List<string> path = this.UChart.Path;
                path.Add(this.Name);
                return path;
            }
        }

        /// <summary>
        /// The IDomainObject of the block's pins.
        /// </summary>
        public IEnumerable<IDomainObject> Pins
        {
            get
            {
                return m_VariableRoot.EnumerateLinkedObjects(DomainObjectIds.VariableRoot.Relations.Members);
            }
        }

        /// <summary>
        /// The block's pins.
        /// </summary>
        public IEnumerable<UBlockPin> UPins
        {
            get
            {
                foreach (IDomainObject pin in Pins)
                {
                    yield return new UBlockPin(pin);
                }
            }
        }

        /// <summary>
        /// If the block is being copied to the clipboard.
        /// </summary>
        public bool IsCopying
        {
            get
            {
                // as bool? yields null for a missing or non-boolean value, so only a stored true
                // reads as copying.
                return (m_VariableRoot.GetCustomAttributeSet(DomainObjectIds.VariableRoot.AttributeSets.TargetAttributes).GetAttribute("BlockIsCopying") as bool?) == true;
            }

            set
            {
                // False is stored as null, which clears the attribute; the getter reads a missing
                // value as false.
                bool? boolValue = null;
                if (value == true)
                {
                    boolValue = true;
                }
                m_VariableRoot.GetCustomAttributeSet(DomainObjectIds.VariableRoot.AttributeSets.TargetAttributes).SetAttribute("BlockIsCopying", boolValue);
            }
        }

        /// <summary>
        /// The dimensions of the block's graphics.
        /// </summary>
        public Point Position
        {
            get
            {
                // The unboxing cast throws if the attribute is unset or not a Point. Position and
                // size are stored on the invocation, not on the variable root.
                return (Point)FunctionBlockInvocation.GetAttribute(DomainObjectIds.FbInvocation.Attributes.Location);
            }
            set
            {
                FunctionBlockInvocation.SetAttribute(DomainObjectIds.FbInvocation.Attributes.Location, value);
            }
        }

        /// <summary>
        /// The dimensions of the block's graphics.
        /// </summary>
        public Size Size
        {
            get
            {
                // Throws like Position if the attribute is unset or not a Size.
                return (Size)FunctionBlockInvocation.GetAttribute(DomainObjectIds.FbInvocation.Attributes.Size);
            }
            set
            {
                FunctionBlockInvocation.SetAttribute(DomainObjectIds.FbInvocation.Attributes.Size, value);
            }
        }
        #endregion

        #region Legacy constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UBlock"/> class.
        /// </summary>
        /// <param name="block">Block represented as IDomainObject.</param>
        public UBlock(IDomainObject block)
        {
            // Only a variable root of type DomainObjectIds.VariableRoot.Type is accepted; null also throws
            // ArgumentException, not ArgumentNullException.
            if (block == null || block.GetObjectType().Id
                != DomainObjectIds.VariableRoot.Type)
            {
                throw new ArgumentException(
                          "VariableRoot is required as IDomainObject!");
            }

            this.m_VariableRoot = block;

            // In this constructor the field is still unassigned, so this always runs.
            if (m_WorkingContext == null)
            {
                m_WorkingContext = Utilities.GetWorkingContext(m_VariableRoot);
            }

            // Determine drive model specific extension modules:
            IBusinessLogicServiceProviderQuarantine isolatedRegistry = TargetSystemResolver.HackInBLServiceProvider(
                m_WorkingContext,
                () => NavigationHelper.GetDriveObject(block));

            // NOTE: m_DecoratedBlock can not be created by newing the instance instead of using the object factory
            // as inheriting classes might call members of the object factory. e.g. new DccObject() -> DccObjectNamed()
            // calls name setter which is overloaded in inheriting classes.
            IESObjectWrapperFactory shadowFactory = isolatedRegistry.GetService<IESObjectWrapperFactory>();

            // The decorated block and the object factory come from the drive-specific registry
            // resolved above, not from a factory passed in.
            this.m_DecoratedBlock = shadowFactory.CreateBlock(block);

            m_ObjectFactory = isolatedRegistry.GetService<IDccObjectBLFactory>();
        }
        #endregion

        /// <summary>
        /// THIS FUNCTION IS ONLY FOR THE TEST FRAMEWORK!
        /// Deletes the block and allows deleting protected blocks.
        /// </summary>
        /// <remarks>
        /// This function must not be used, unless it is for
        /// the test framework.
        /// </remarks>
        /// <returns>
        /// True if deletion successful, false otherwise.
        /// </returns>
        public bool DeleteForTestFramework()
        {
            // An already deleted block counts as success, so repeated calls return true.
            if (m_VariableRoot.IsDeleted)
            {
                return true;
            }

            // The invocation is deleted before the variable root; if either delete fails the
            // method stops and the rest stays in place.
            if (!FunctionBlockInvocation.Delete().IsOK)
            {
                return false;
            }

            if (!m_VariableRoot.Delete().IsOK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Equality predicate overload.
        /// </summary>
        /// <param name="otherObj">other Object</param>
        /// <returns>true if objects are identical</returns>
        public override bool Equals(object otherObj)
        {
            UBlock other = otherObj as UBlock;

            // Equality and hash depend only on the variable root, so two wrappers around the same
            // domain object are equal; TryGetAbsoluteRunSequenceId relies on this to find the
            // block.
            return other != null && this.m_VariableRoot.Equals(other.m_VariableRoot);
        }

        /// <summary>
        /// hash function overload.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return this.m_VariableRoot.GetHashCode();
        }

        /// <summary>
        /// Create the block.
        /// So far this function is called by FunctionChart.OnCreateForSubElement.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>Success Result if everything is ok.</returns>
        public IEsResult OnCreate(IWorkingContext workingContext)
        {
            // A new address and the chart attributes are assigned only when the root chart is not
            // being copied. A failure here returns before the runtime group and the NVRAM rename
            // are applied.
            if (!URootChart.IsCopying)
            {
                BlockAddressHandler blockAddressHandler = new BlockAddressHandler(Chart);

                var result = blockAddressHandler.SetBlockAddressAndChartAttributes(m_VariableRoot);
                if (!result.IsOK)
                {
                    return result;
                }
            }

            var chart = new UChart(Chart);
            // The runtime group is set to the chart default before the NVRAM name check; both run
            // even when address assignment was skipped during a copy.
            this.SetRuntimeGroup(chart.DefaultRuntimeGroup);
            this.ApplyNVRamWorkaround(workingContext);

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// called by OnCreateForSubElement.
        /// </summary>
        /// <remarks>
        ///   <para>If the PinType is a Generic than the Pin DataType should be set by the Signal Assigment.</para>
        /// </remarks>
        /// <param name="workingContext">The working context.</param>
        /// <param name="objectParams">The eschew flags.</param>
        /// <returns>Success Result if everything is ok.</returns>
        public IEsResult CallOnCreateForPins(IWorkingContext workingContext, ObjectParams objectParams)
        {
            IEsResult result = SinamicsResult.Ok;

            foreach (UBlockPin pin in UPins)
            {
                // Stops at the first failing pin and returns its result; later pins get no
                // OnCreate.
                result = pin.OnCreate(workingContext, objectParams);
                if (!result.IsOK)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// called by FunctionChart.OnChangeAttributeForSubElement.
        /// </summary>
        /// <param name="changeInfo">The ChangeInfo</param>
        /// <param name="workingContext">The transaction.</param>
        /// <returns>Success Result if we got a block.</returns>
        public IEsResult OnChangeAttribute(OnChangeAttributeHookParameter changeInfo, IWorkingContext workingContext)
        {
            this.ApplyNVRamWorkaround(workingContext);

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// called by FunctionChart.OnDeleteForSubElement.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>Success Result if we found a block.</returns>
        public IEsResult OnDelete(IWorkingContext workingContext, ParameterChangeNotifier parameterChangeNotifier = null)
        {
            IEsResult result = SinamicsResult.Ok;

            // Free block address
            BlockAddressHandler blockAddressHandler = new BlockAddressHandler(Chart);
            // The address is freed before the pins are handled; pin results are not checked and
            // the method always returns Ok.
            blockAddressHandler.FreeBlockAddress(this.m_VariableRoot);

            // Delete all pins of the block
            foreach (UBlockPin pin in this.UPins)
            {
                pin.OnDelete(workingContext, parameterChangeNotifier);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Gets the the TypeObject from the internal object.
        /// </summary>
        /// <returns>a block type.</returns>
        public IDomainObject GetTypeObject()
        {
            return this.m_VariableRoot.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit);
        }

        /// <summary>
        /// Sets the given Runtime- or PLL-Group by updating the DCA Application (FI4 FB instance core data)
        /// </summary>
        /// <param name="runtimeGroup">the runtime group</param>
        public void SetRuntimeGroup(IDomainObject runtimeGroup)
        {
            // BlockStatement is the invocation cast with as; if the invocation is not an
            // IStatement, it is null and this call throws.
            this.BlockStatement.SetMainTask(MainTaskMode.Direct, runtimeGroup);
        }

        /// <summary>
        /// Attempts to find the absolute run sequence of the block
        /// </summary>
        /// <param name="sequenceId">the found run sequence id or zero if not found</param>
        /// <returns>true if the block was found</returns>
        public bool TryGetAbsoluteRunSequenceId(out ushort sequenceId)
        {
            ushort absoluteIdCounter = 0;
            UBlock blockOfInterest = this;

            // The callback returns false at the matching block to stop the traversal; every block
            // before it increments the counter.
            bool ret = !this.URootChart.TraverseBlocksInSequenceOrder(candidate =>
            {
                if (candidate.Equals(blockOfInterest))
                {
                    return false;
                }

                ++absoluteIdCounter;
                return true;
            }, true);

            // The id is the number of blocks passed before the match, so it starts at zero: the
            // third block in run order gets 2. With no match it holds the number of blocks
            // visited.
            sequenceId = absoluteIdCounter;

            return ret;
        }

        /// <summary>
        /// Gets the pin given by its name
        /// </summary>
        /// <param name="pinName">The name of the desired pin.</param>
        /// <returns><see cref="IDomainObject"/> being the searched pin.</returns>
        public IDomainObject GetPinByName(string pinName)
        {
            // Exact, case-sensitive name match; null if no pin has this name.
            return this.Pins.FirstOrDefault(pin => pin.Name.Equals(pinName));
        }

        /// <summary>
        /// Gets the pin given by its id
        /// </summary>
        /// <param name="pinId">The id of the desired pin.</param>
        /// <returns>The <see cref="UBlockPin"/> being the searched pin or null</returns>
        public UBlockPin GetPinById(uint pinId)
        {
            return this.UPins.FirstOrDefault(pin => pin.PinId == pinId);
        }

        /// <summary>
        /// Nicer string output for debugging bookkeeping.
        /// </summary>
        /// <returns>the path as string.</returns>
        public override string ToString()
        {
            return GetPathString();
        }

        /// <summary>
        /// Gets whether the domain object is deleted
        /// </summary>
        /// <returns>true if the domain object is deleted</returns>
        public bool IsDeleted
        {
            get { return m_VariableRoot.IsDeleted; }
        }

        /// <summary>
        /// Deletes the domain object
        /// </summary>
        /// <returns>An <see cref="ESResult"/> describing success or failure</returns>
        public object Delete()
        {
            return m_VariableRoot.Delete();
        }

        /// <summary>
        /// Grab control over the block's path.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        internal void ApplyNVRamWorkaround(IWorkingContext workingContext)
        {
            // UBlockType builds a new wrapper on every access, so it is read once here.
            UBlockType uType = this.UBlockType;
            // Blocks whose type uses no NVRAM are never renamed.
            if (uType.UsesNVRam)
            {
                // Stage 1: get all instance names that might have potential conflicts due to name trimming.

                IEnumerable<IBlockInstanceNameInfo> otherInstanceNames =
                    BlockInstanceNameInfoBase.EnumerateRetainBlockInfosUnderDevice(workingContext, this.UDevice, this);
                // target is a mutable struct held in a local; IncrementSuffix changes this very
                // copy, so it must not be copied or passed by value while the loop runs.
                StructuredBlockName target = new StructuredBlockName(this);
                // Any conflicting block names must contain this string, this is only an upper limit:
                string possibleConflictSubstring = target.GetSuffixlessPath();
                // Deal only with block names that do not obviously rule out any conflict due to their path:
                IEnumerable<IBlockInstanceNameInfo> nameDomain = otherInstanceNames
                    .Where(instanceName => !instanceName.CanConflictBeRuledOut(possibleConflictSubstring));

                // Stage 2A: check if the target name already conflicts with an instance name and has to be mitigated
                bool wasBlockIdTrimmed = false;
                FullBlockInstanceNameInfo cachedInstanceName = target.GetInstanceName();
                // nameDomain is a deferred LINQ query, so each pass runs the Where filter again.
                // Each pass tests the newly suffixed name; the loop ends at the first suffix no
                // other retained instance name conflicts with.
                while (nameDomain.Any(instanceName => instanceName.ConflictsWith(cachedInstanceName)))
                {
                    target.IncrementSuffix();
                    cachedInstanceName = target.GetInstanceName();
                    wasBlockIdTrimmed = true;
                }

                // Stage 2B: only write back the full name if it is necessary:
                if (wasBlockIdTrimmed)
                {
                    // The block is renamed only if at least one suffix step was taken. An
                    // unchanged name is never written, so if the rename leads back into
                    // OnChangeAttribute, the renamed block finds no conflict and nothing is
                    // written again.
                    using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewValidation))
                    {
                        using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewOnlineChange))
                        {
                            // The new name still goes through the Name setter and ValidateName,
                            // which can throw FailedResultException; the using blocks release both
                            // tokens even then.
                            this.Name = target.GetName();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience function for ToString and the YDB path.
        /// </summary>
        /// <returns>the path.</returns>
        internal string GetPathString()
        {
            return string.Join("/", this.Path.ToArray());
        }

        /// <summary>
        /// Create a <see cref="UBlock"/>. This means instantiating the requested
        /// block type and assigning it to <paramref name="parentChart"/>.
        /// </summary>
        /// <param name="parentChart">The parent chart for the new instance.</param>
        /// <param name="blockTypeName">The block name or library name.block name</param>
        /// <param name="specifiedLibraryName">The library name.</param>
        /// <returns>the <see cref="UBlock"/>.</returns>
        internal static ICreationResult CreateBlock(UChart parentChart, string blockTypeName,
            string specifiedLibraryName = null)
        {
            UBlockType uBlockType;

            // BlockType must be retrieved first
            var macroParameterResult = UBlockType.GetOrCreate(
                blockTypeName,
                parentChart.UChartContainer,
                out uBlockType,
                specifiedLibraryName);

            // The block type must exist before the variable root can reference it; on failure
            // nothing is created.
            if (!macroParameterResult.IsOK)
            {
                return new CreationFailureResult(macroParameterResult);
            }

            var varParams = new VariableParams();
            varParams.TypeObject = uBlockType.DomainObject;
            var stmParams = new StatementParams();
            stmParams.VariableRoot = varParams;

            return CreateVariableRoot(parentChart, stmParams);
        }

        /// <summary>
        /// Creates the variable root.
        /// </summary>
        /// <param name="parentChart">The parent chart for the new instance.</param>
        /// <param name="statementParams">The statement parameters.</param>
        /// <returns>The created variable.</returns>
        private static ICreationResult CreateVariableRoot(
            UChart parentChart,
            StatementParams statementParams)
        {
            try
            {
                return parentChart.CfcBody.CreateChild(statementParams);
            }
            catch (OperationAbortedException e)
            {
                // Only an aborted operation becomes a failure result; any other exception reaches
                // the caller.
                return new CreationFailureResult(e.Result);
            }
        }

        private static IDomainObject HackVariableMemberFromBLBlock(IBlock cfcBlock)
        {
            // The layer stack must contain a CfcBlock; if PeelAs returns null, reading
            // DomainObject throws.
            return cfcBlock.PeelAs<CfcBlock>().DomainObject;
        }

        private struct StructuredBlockName
        {
            private const string s_SuffixSeparator = "_";

            private const int s_MaxBlockNameLength = 128;

            // This 'member' must be syntactic sugar for UDevice.Path, which does not exist at this time.
            private readonly string m_ChartPath;
            // The actual block's name without any suffix.
            private string m_NameCore;
            // The block's name suffix. Must be zero iff m_HasSuffix is false.
            private uint m_NameSuffix;
            // Whether the current name has a suffix.
            private bool m_HasSuffix;

            public StructuredBlockName(UBlock block)
            {
                this.m_ChartPath = string.Join("/", block.UChart.Path);

                string blockName = block.Name;
                // Only the last underscore counts: "Ramp_2_5" splits into core "Ramp_2" and suffix
                // 5.
                int suffixSeparatorPos = blockName.LastIndexOf(s_SuffixSeparator);

                string rawSuffixCandidate = blockName.Substring(suffixSeparatorPos + 1);

                // A trailing part that is not an unsigned number, as in "Ramp_A" or "Ramp_",
                // leaves the whole name as core without suffix. Leading zeros are lost on rebuild:
                // "Ramp_007" comes back as "Ramp_7".
                if (suffixSeparatorPos >= 0 && uint.TryParse(rawSuffixCandidate, out this.m_NameSuffix))
                {
                    this.m_HasSuffix = true;

                    this.m_NameCore = blockName.Substring(0, suffixSeparatorPos);
                }
                else
                {
                    this.m_HasSuffix = false;

                    this.m_NameCore = blockName;
                    this.m_NameSuffix = 0;
                }
            }

            /// <summary>
            /// Creates an object representing the full instance name that this block might get,
            /// showing how it would be wedged into other block instance names.
            /// </summary>
            /// <returns>An object representing the block's instance name.</returns>
            public FullBlockInstanceNameInfo GetInstanceName()
            {
                // Chart path and name are joined with "/", the same form as GetSuffixlessPath, so
                // conflicts are tested on full paths.
                return new FullBlockInstanceNameInfo(this.m_ChartPath + "/" + this.GetName());
            }

            /// <summary>
            /// Reconstructs the block name, including the numeric suffix if it exists.
            /// </summary>
            /// <returns>The block's potentially suffixed name.</returns>
            public string GetName()
            {
                if (this.m_HasSuffix)
                {
                    return this.m_NameCore + s_SuffixSeparator + this.m_NameSuffix.ToString();
                }

                return this.m_NameCore;
            }

            /// <summary>
            /// Creates the block's full path, omitting just the suffix.
            /// </summary>
            /// <returns>The current union of chart path and block name core.</returns>
            public string GetSuffixlessPath()
            {
                return this.m_ChartPath + "/" + this.m_NameCore;
            }

            /// <summary>
            /// Increments the block name's suffix and trim the name core appropriately.
            /// </summary>
            public void IncrementSuffix()
            {
                // Setting the flag before incrementing turns a bare name like "Ramp" into "Ramp_1"
                // on the first call, because a name without suffix starts at zero.
                this.m_HasSuffix = true;
                ++this.m_NameSuffix;
                this.TrimName();
            }

            /// <summary>
            /// Trim the name core to avoid exceeding the maximum block name length.
            /// </summary>
            private void TrimName()
            {
                // Only the block name is limited to 128 characters; the chart path is not counted.
                // Example: a 126-character core with suffix 10 gives 129 characters, so one
                // character is cut from the core.
                int overflowLength = this.GetName().Length - s_MaxBlockNameLength;

                if (overflowLength > 0)
                {
                    // Only the core is shortened, never the suffix, so the counter keeps rising
                    // and each loop pass yields a different name.
                    this.m_NameCore = this.m_NameCore.Substring(0, this.m_NameCore.Length - overflowLength);
                }
            }
        }
    }
}
