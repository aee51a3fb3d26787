/*
 * A text block on a wiring chart is exposed to the wiring editor, positioning and clipboard
 * services, and its attributes are declared by nested classes that map each domain attribute id to
 * a micro-model attribute with validation, defaults and converters. When text blocks are copied
 * into another persistence, OnCopyCrossPersistence walks the copied parent's linked text blocks
 * and finds each source block by local id. It then calls OnCopy, which imports the wallpaper image
 * file, rewrites the copy's wallpaper url and records the import result in the copy context.
 * Partition ids link a block to one diagram of its parent chart, and the parent chart adjusts them
 * at commit time.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TextBlock : DomainObject, IWiringEditorObject, IPositionable
    {
        #region TextBlockCopy

        /// <summary>
        /// The copy is changed only when the two micro objects live in different persistences and
        /// the source has a non-empty wallpaper url. The source url is resolved against the source
        /// persistence, and the copy's url is overwritten with whatever url FileImport hands back
        /// through its out parameter.
        /// </summary>
        public static void OnCopy(IMicroObject sourceTextBlock, IMicroObject copiedTextBlock, DomainCopyContext domainCopyContext)
        {
            var sourcePersistence = sourceTextBlock.Host.Persistence;
            var copiedPersistence = copiedTextBlock.Host.Persistence;

            // A copy within one persistence keeps the wallpaper url unchanged, so no file import
            // is attempted.
            if (sourcePersistence != copiedPersistence)
            {
                var urlAttribute = (string)sourceTextBlock.GetAttribute(TextBlockData.Attributes.Wallpaper);
                if (!string.IsNullOrEmpty(urlAttribute))
                {
                    string newUrlAttribute;
                    var fileImport = new FileImport(urlAttribute, sourcePersistence, copiedPersistence);
                    // GetOrImportFile returns a result object and supplies the url that is valid
                    // in the target persistence through the out parameter.
                    var result = fileImport.GetOrImportFile(out newUrlAttribute);

                    // Repair url attribute
                    copiedTextBlock.SetAttribute(TextBlockData.Attributes.Wallpaper, newUrlAttribute);

                    // Record the result of the import for the copy scenario
                    var domainObj = DomainFactory.Map<TextBlock>(copiedTextBlock, true);
                    // The copied micro object is mapped to its TextBlock domain object so the
                    // import result can carry a navigator pointing at the copy.
                    result.LocationNavigator = domainObj.Frame.GetLocationNavigator(domainObj, null, null);
                    // With a null copy context the result is dropped, but the copy's wallpaper url
                    // has already been repaired.
                    domainCopyContext?.Result.Add(result);
                }
            }
        }

        /// <summary>
        /// The text blocks are read from the copied parent under the given relation. Each copied
        /// block's LocalId is then looked up under the source parent, so the copy must keep its
        /// source's local ids for the right source block to be found.
        /// </summary>
        public static void OnCopyCrossPersistence(ICoreObject sourceParent, ICoreObject copiedParent, MicroRelationId textBlockRelationId, DomainCopyContext domainCopyContext)
        {
            var copiedParentMicroObject = copiedParent.ToMicroObject();
            // The linked-object collection is disposed after the loop. A null collection, for
            // example when the relation has no entries, leaves the copy untouched.
            using (var sourceTextBlocks = copiedParentMicroObject.TryGetLinkedObjects(textBlockRelationId))
            {
                if (sourceTextBlocks != null)
                {
                    // The source working context and micro context are loaded once and reused for
                    // every text block in the loop.
                    var workingContext = Tools.GetWorkingContext(sourceParent);
                    var sourceMicroContext = Tools.LoadMicroContext(workingContext);

                    foreach (var copiedTextBlock in sourceTextBlocks)
                    {
                        var sourceTextBlock = sourceMicroContext.GetMicroObject(sourceParent, copiedTextBlock.LocalId);

                        // Copy GfxTextBlock from source persistence resource into file
                        OnCopy(sourceTextBlock, copiedTextBlock, domainCopyContext);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Text blocks can be deleted under all conditions; no state is checked.
        /// </summary>
        public override bool IsDeleteEnabled()
        {
            return true;
        }

        /// <inheritdoc />
        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerTextBlock(this);
        }

        /// <inheritdoc />
        protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter,
            string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first requested relation name is looked at, so an empty array throws. Only
            // "Parent" yields a collection, holding this block's representative object, and every
            // other name returns null.
            var relationName = relationNames[0];
            switch (relationName)
            {
                case "Parent":
                    var domainObj = this.GetRepresentative();
                    return BrowsableHelper.MakeCollection(domainObj, collectionBehavior);
            }
            return null;
        }

        /// <summary>
        /// The text block serves itself as wiring editor base, wiring editor object and
        /// positionable. Each clipboard request creates a new clipboard source that allows copy and
        /// move; other service types go to the base class.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWiringEditorBase)
                || serviceType == typeof(IWiringEditorObject))
            {
                return this;
            }

            if (serviceType == typeof(IPositionable))
            {
                return this;
            }

            if (serviceType == typeof(IClipboardSource))
            {
                return new DomainClipboardSource(this, DragDropEffects.Copy | DragDropEffects.Move);
            }

            return base.GetService(serviceType);
        }

        #region IWiringEditorBase implementation

        bool IWiringEditorBase.IsDeleted { get { return this.IsDeleted; } }
        WiringEditorObjectType IWiringEditorBase.ObjectType { get { return WiringEditorObjectType.TextField; } }
        /// <summary>
        /// The accessibility name joins a fixed prefix and the micro object id, so id 42 gives
        /// "TextBox_42".
        /// </summary>
        string IWiringEditorBase.MsaaName { get { return "TextBox_" + this.MicroObject.Id.ToString(); } }
        string IWiringEditorBase.MsaaValue { get { return string.Empty; } }

        IWiringEditorBase IWiringEditorBase.GetParent()
        {
            // In the editor hierarchy the parent of a text block is its diagram, not the wiring
            // chart.
            return ((IWiringEditorBase)this).GetDiagram();
        }

        IWiringEditorDiagram IWiringEditorBase.GetDiagram()
        {
            // The diagram is picked by this block's partition id. The result is null when the
            // parent is not a WiringChart.
            var partitionId = GetAttribute(DomainObjectIds.TextBlock.Attributes.PartitionId);
            return (this.Parent as WiringChart)?.GetWiringEditorDiagram(partitionId);
        }

        object IWiringEditorBase.GetSelectionObject()
        {
            // Selection and navigation both use the "DataFlow" context name, so selecting a block
            // and navigating to it target the same view.
            return new DomainContext(this, this.GetRepresentative(), "DataFlow");
        }

        ILocationNavigator IWiringEditorBase.GetLocationNavigator()
        {
            return this.Frame.GetLocationNavigator(this, null, "DataFlow");
        }

        IWiringEditorLayout IWiringEditorBase.GetLayout()
        {
            return new WiringEditorLayout("TextBlock");
        }

        #endregion // IWiringEditorBase implementation

        #region IWiringEditorObject implementation

        /// <inheritdoc />
        public Point DisplayLocation
        {
            // Reads use Retrieve and writes use Store on the factory's shared display data buffer,
            // keyed by this object and its raw data. The Location attribute is a separate id that
            // IPositionable exposes to positioning code.
            get { return Factory.DisplayDataBuffer.Retrieve(this, this.RawData).Location; }
            set { Factory.DisplayDataBuffer.Store(this, this.RawData).Location = value; }
        }

        /// <inheritdoc />
        public Size DisplaySize
        {
            // Size follows the same buffer path as DisplayLocation, through the same buffer entry.
            get { return Factory.DisplayDataBuffer.Retrieve(this, this.RawData).Size; }
            set { Factory.DisplayDataBuffer.Store(this, this.RawData).Size = value; }
        }

        /// <summary>
        /// The display control decides whether a newly added text block gets selected.
        /// </summary>
        bool IWiringEditorObject.SelectAfterAdd { get { return Frame.DisplayControlInternal.SelectAfterAdd(this); } }

        /// <summary>
        /// A text block has no child editor objects, so null is returned for any filter type.
        /// </summary>
        IWiringEditorCollection IWiringEditorObject.GetChildren(WiringEditorObjectType filterType)
        {
            return null;
        }

        #endregion // IWiringEditorObject implementation

        #region IPositionable implementation

        IDomainObject IPositionable.DomainObject => this;

        /// <summary>
        /// These attribute ids let generic positioning code read and write location, size and
        /// partition without knowing the TextBlock type.
        /// </summary>
        int IPositionable.LocationAttribute => DomainObjectIds.TextBlock.Attributes.Location;

        int IPositionable.SizeAttribute => DomainObjectIds.TextBlock.Attributes.Size;

        int IPositionable.PartitionIdAttribute => DomainObjectIds.TextBlock.Attributes.PartitionId;

        IDomainObject IPositionable.GetWiringChart() => this.Parent;

        IEsResult IPositionable.MoveToPartition(object partitionId)
        {
            // Setting the attribute runs PartitionIdAttribute, which checks that the value is a
            // byte and lets the parent chart prepare it on commit.
            return ((IDomainObject)this).SetAttribute(DomainObjectIds.TextBlock.Attributes.PartitionId, partitionId);
        }

        IDomainObject IPositionable.GetSourceForCopying() => this;

        IPositionable IPositionable.CreatePositionableOfCopy(IDomainObject copy)
        {
            // Returns null when the copy is not a TextBlock.
            return copy as TextBlock;
        }

        #endregion // IPositionable implementation

        #region Private classes/Builders

        /// <summary>
        /// DomainObject builder.
        /// Initialize DomainObject (like attributes, relations)
        /// before DomainObject is commited
        /// </summary>
        public sealed class Builder : DomainBuilder
        {
            /// <summary>
            /// The builder passes AttributeMode.Init so attributes are set up before the object is
            /// committed.
            /// </summary>
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            /// <inheritdoc />
            public override IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                // A fresh TextBlock goes through InitDomainObject, which applies the hook context
                // and initial attributes.
                return InitDomainObject(new TextBlock(), hookContext);
            }
        }

        /// <summary>
        /// The comment dictionary is kept in the micro Comment attribute, with values converted
        /// between multilingual values and core text attributes on the way in and out.
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.CommentDictionary)]
        private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
        {
            /// <inheritdoc />
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.Comment,
                    DataHelper.MultilingualValueToCoreTextAttribute,
                    DataHelper.CoreTextAttributeToMultilingualValue);
            }
        }

        /// <summary>
        /// Location of Graphical text block
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Location)]
        private sealed class LocationAttribute : DomainAttribute
        {
            /// <summary>
            /// The default location is (-1, -1), and values must be Points.
            /// </summary>
            public override object DefaultValue => new Point(-1, -1);
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<Point>(context, value);

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The point is packed into an unsigned long micro attribute by the AutoPoint
                // converters and unpacked the same way on read.
                return new MicroAttributeAccess(TextBlockData.Attributes.Location,
                    DataHelper.AutoPointToULong,
                    DataHelper.ULongToAutoPoint);
            }
        }

        /// <summary>
        /// Size of Graphical text block
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Size)]
        private sealed class SizeAttribute : DomainAttribute
        {
            /// <summary>
            /// Size works like Location: the default is (-1, -1), values must be Sizes, and they
            /// are packed into an unsigned long by the AutoSize converters.
            /// </summary>
            public override object DefaultValue => new Size(-1, -1);
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<Size>(context, value);

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.Size,
                    DataHelper.AutoSizeToULong,
                    DataHelper.ULongToAutoSize);
            }
        }

        /// <summary>
        /// Helper attribute for the GfxTextBlock for easier grouping and deleting
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.PartitionId)]
        private sealed class PartitionIdAttribute : DomainAttribute
        {
            /// <summary>
            /// Until a partition is assigned, the default is the chart's invalid partition id;
            /// values must be bytes.
            /// </summary>
            public override object DefaultValue => WiringChart.InvalidPartitionId;
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<byte>(context, value);
            /// <summary>
            /// While the object is under a Merge constraint the value is committed as given.
            /// Otherwise the parent WiringChart's PreparePartitionId chooses the stored value, and
            /// a parent that is not a WiringChart leads to null being committed.
            /// </summary>
            public override IEsResult CommitValue(AttributeContext context, object value)
            {
                object newValue;
                if (context.Object.Monitor.HasConstraints(OperationConstraints.Merge))
                {
                    newValue = value;
                }
                else
                {
                    // Let the parent chart prepare the partition id at commit time
                    newValue = (context.Object.Parent as WiringChart)?.PreparePartitionId(value);
                }
                return base.CommitValue(context, newValue);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.PartitionId);
            }
        }

        /// <summary>
        /// Font name of Graphical text block
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Font)]
        private sealed class FontAttribute : DomainAttribute
        {
            /// <summary>
            /// The font name is validated as a string with a limit of 128.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetStringValue(context, value, 128);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.Font);
            }
        }

        /// <summary>
        /// Font size of Graphical text block
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.FontSize)]
        private sealed class FontSizeAttribute : DomainAttribute
        {
            /// <summary>
            /// The font size defaults to 10 and is accepted only within the range 6 to 96 checked
            /// by SetValueInRange.
            /// </summary>
            public override object DefaultValue => 10;

            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValueInRange<int>(context, value, 6, 96);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.FontSize);
            }
        }

        /// <summary>
        /// Font color as system drawing color
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.TextColor)]
        private sealed class TextColorAttribute : DomainAttribute
        {
            /// <summary>
            /// Text, back and line colors are all stored as plain int values, and any int passes
            /// validation.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<int>(context, value);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.TextColor);
            }
        }

        /// <summary>
        /// Back color as system drawing color
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.BackColor)]
        private sealed class BackColorAttribute : DomainAttribute
        {
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<int>(context, value);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.BackColor);
            }
        }

        /// <summary>
        /// Border line color as system drawing color
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.LineColor)]
        private sealed class LineColorAttribute : DomainAttribute
        {
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValue<int>(context, value);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.LineColor);
            }
        }

        /// <summary>
        /// The width of the border (in pixel)
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.LineWidth)]
        private sealed class LineWidthAttribute : DomainAttribute
        {
            /// <summary>
            /// The border width must lie in the range 0 to 20.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValueInRange<int>(context, value, 0, 20);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.LineWidth);
            }
        }

        /// <summary>
        /// AttributeId: Alignment of the text in the label
        /// Expected type: constant from StringAlignment[near, center, far]
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Alignment)]
        private sealed class AlignmentAttribute : DomainAttribute
        {
            /// <summary>
            /// Values are checked between StringAlignment.Near and StringAlignment.Far, which
            /// covers Near, Center and Far.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValueInRange(context, value, StringAlignment.Near, StringAlignment.Far);

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The enum is stored as a byte and cast back on read, so Far (2) is stored as 2
                // and read back as Far.
                return new MicroAttributeAccess(TextBlockData.Attributes.Alignment,
                    v => (byte)(StringAlignment)v,
                    v => (StringAlignment)(byte)v);
            }
        }

        /// <summary>
        /// AutoWrap of the text in the label
        /// If text will be presented longer than a label,
        /// a word wrap is performed
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.AutoWrap)]
        private sealed class AutoWrapAttribute : DomainBoolAttribute
        {
            /// <summary>
            /// Word wrap is on by default.
            /// </summary>
            public override object DefaultValue => true;
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.AutoWrap);
            }
        }

        /// <summary>
        /// AttributeId: Background of the text in the label
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Background)]
        private sealed class BackgroundAttribute : DomainBoolAttribute
        {
            /// <summary>
            /// Background uses the bool attribute base with no default override, so its default
            /// comes from DomainBoolAttribute.
            /// </summary>
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.Background);
            }
        }

        /// <summary>
        /// Store a reference to the image file as relative url
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.Wallpaper)]
        private sealed class WallpaperAttribute : DomainAttribute
        {
            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // The wallpaper url is validated as a string with a limit of 256. OnCopy rewrites
                // it when a text block is copied into another persistence.
                return SetStringValue(context, value, 256);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.Wallpaper);
            }
        }

        /// <summary>
        /// Gamma value of the image given by attribute url
        /// </summary>
        [Implements(DomainObjectIds.TextBlock.Attributes.WallpaperGamma)]
        private sealed class WallpaperGammaAttribute : DomainAttribute
        {
            /// <summary>
            /// The gamma defaults to 100 and must lie in the range 5 to 200.
            /// </summary>
            public override object DefaultValue => 100;
            public override IEsResult ValidateValue(AttributeContext context, object value) => SetValueInRange<int>(context, value, 5, 200);
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(TextBlockData.Attributes.WallpaperGamma);
            }
        }

        #endregion Private classes/Builders
    }
}
