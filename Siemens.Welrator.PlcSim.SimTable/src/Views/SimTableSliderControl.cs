/*
 * Shows one simulation table row as a slider between user-set min and max limits, keeping it in
 * step with the row's live process value and writing a new value when the user moves it. Live
 * values come in through the ProcessVariables subscription. PaddingByteConverter decodes them as a
 * double or an integer, depending on the row format, and ValueScaler maps them onto the slider's
 * track. User moves go the opposite way: the position is scaled back into the limit range, encoded
 * to bytes, and handed to ProcessValueWriter through the CyclicEventCoordinator. The min and max
 * text boxes are bound to lazy adapters, and any limit change refreshes the cached bounds and
 * repositions the slider.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters.UndoHelper;
using Siemens.Welrator.PlcSim.SimTable.Controls;
using Siemens.Welrator.PlcSim.SimTable.Variable;
using Siemens.Welrator.PlcSim.VariableService;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using TypeConverter = System.ComponentModel.TypeConverter;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public class SimTableSliderControl : UserControl
    {
        private readonly PaddingByteConverter ByteConverter;
        private readonly LazyAdapter MaxAdapter;
        private readonly SliderTextBoxBinding MaxBinding;
        private readonly LazyAdapter MinAdapter;
        private readonly SliderTextBoxBinding MinBinding;
        private readonly ProcessVariables ProcessVariables;
        private readonly IFormattableRow ProcessValueFormat;
        private readonly ValueScaler Scaler;
        private readonly System.ComponentModel.ISynchronizeInvoke UiThread;
        private readonly CyclicEventCoordinator EventCoordinator;
        private readonly IDisposable ValueSubscription;
        private readonly Address VariableServiceAddress;
        /// <summary>
        /// Only the pair for the current format, integer or double, is refreshed by
        /// UpdateSliderBounds, and the other pair keeps whatever it last held.
        /// </summary>
        private BigInteger ProcessValueMax;
        private double ProcessValueMaxDouble;
        private BigInteger ProcessValueMin;
        private double ProcessValueMinDouble;
        private readonly IPropertyAdapter EnableMemoryOperationsProperty;
        private readonly ProcessValueWriter ProcessValueWriter;
        /// <summary>
        /// Holds the latest non-null value bytes so that UpdateSliderBounds can reposition the
        /// slider against new limits without waiting for the next live value.
        /// </summary>
        private byte[] LastKnownProcessValue;
        private System.ComponentModel.IContainer components;
        private Label lblTagAndAddress;
        private Label lblValue;
        private FlowLayoutPanel flowPanel;
        private Panel pnlMinValue;
        private TextBox txtMin;
        private Label lblMinValue;
        private Panel pnlSlider;
        private SimSliderCtrl ctrlSimSlider;
        private Panel pnlMaxValue;
        private TextBox txtMax;
        private Label lblMaxValue;
        /// <summary>
        /// Formats whose bytes can be decoded to a number for scaling. Any other format hides
        /// flowPanel in UpdateSliderPosition.
        /// </summary>
        private readonly List<Format> AcceptableFormats = new List<Format>
            {Format.Float, Format.Signed, Format.Unsigned, Format.Octal, Format.Hexadecimal};

        /// <summary>
        /// The order matters: limits are read before the value subscription starts, so the first
        /// live value is scaled against real bounds. EventCoordinator is created last.
        /// </summary>
        public SimTableSliderControl(ICoreObject rowCoreObject)
        {
            InitializeComponent();
            Scaler = Ioc.Resolve<ValueScaler>();
            ByteConverter = Ioc.Resolve<PaddingByteConverter>();
            UiThread = Ioc.Resolve<System.ComponentModel.ISynchronizeInvoke>();
            ProcessValueWriter = Ioc.Resolve<ProcessValueWriter>();

            // All three attribute views come from the same row core object, and the parent table
            // is used only to find the memory-operations property.
            var sliderRow = rowCoreObject.GetAttributes<ISimTableRow>();
            var table = rowCoreObject.GetParent();
            ProcessValueFormat = rowCoreObject.GetAttributes<IFormattableRow>();

            // ElementHost is needed because ctrlSimSlider is a WPF element placed inside this
            // WinForms control. Until this point it has no parent.
            var sliderHost = new ElementHost
            {
                Dock = DockStyle.Fill,
                Child = ctrlSimSlider
            };
            pnlSlider.Controls.Add(sliderHost);

            var addressComponent = rowCoreObject.GetAttributes<IAddress>();
            // Wider addresses can have limits with more digits than the default 100-pixel box
            // shows.
            if (addressComponent.BitWidth > 16)
                txtMin.Width = txtMax.Width = 128; //Larger address space needs larger width textbox

            var controlViewTagAddressText = Ioc.Resolve<ControlViewTagAddressText>();

            // Each limit gets its own undo helper and text, so an undo entry names which limit was
            // changed.
            var minUndoHelper = new MinMaxUndoHelper(rowCoreObject, MultiLanguage.Load(() => Resource.SetRangeUndoMinText));
            // The adapter gets the row, the address bit width and the row format through its
            // factory. Both limits are built the same way.
            MinAdapter = new LazyAdapter(
                new ControlViewSliderMinFactory(sliderRow, addressComponent.BitWidth, ProcessValueFormat),
                minUndoHelper);
            MinBinding = new SliderTextBoxBinding(MinAdapter, txtMin);
            var maxUndoHelper = new MinMaxUndoHelper(rowCoreObject, MultiLanguage.Load(() => Resource.SetRangeUndoMaxText));
            MaxAdapter = new LazyAdapter(
                new ControlViewSliderMaxFactory(sliderRow, addressComponent.BitWidth, ProcessValueFormat), maxUndoHelper);
            MaxBinding = new SliderTextBoxBinding(MaxAdapter, txtMax);

            lblTagAndAddress.Text = controlViewTagAddressText.Get(addressComponent);
            // This replaces the 8-point bold font set in InitializeComponent.
            lblTagAndAddress.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 10F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            // Binding happens after both adapters exist. The Validating handlers are attached
            // after Bind, so they check only what the user types.
            MinBinding.Bind();
            MaxBinding.Bind();
            txtMax.Validating += ValidateMaxInput;
            txtMin.Validating += ValidateMinInput;
            // LoadLocalizedText replaces these texts at the end of the constructor.
            lblMinValue.Text = Resource.ControlViewMin;
            lblMaxValue.Text = Resource.ControlViewMax;
            // The slider works on its own fixed scale. Process values are mapped onto it and back
            // through Scaler.
            ctrlSimSlider.Maximum = 1000;

            ProcessVariables = Ioc.Resolve<ProcessVariables>();
            VariableServiceAddress = new Address(addressComponent);

            // A change to either limit re-reads both bounds and moves the slider, so the position
            // always matches the current range.
            MaxAdapter.PropertyChanged += (sender, args) => { UpdateSliderBounds(); };
            MinAdapter.PropertyChanged += (sender, args) => { UpdateSliderBounds(); };

            // If the table has no property container, no handler is attached for the
            // memory-operations flag.
            var container =
                table.GetCoreService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (container != null)
            {
                // The property is looked up by its full name string, which must match the table's
                // property exactly.
                EnableMemoryOperationsProperty =
                    container["Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ISimTable.MemoryOperationsEnabled"];
                EnableMemoryOperationsProperty.PropertyChanged += UpdateMemoryOperationsState;
            }

            UpdateSliderBounds();
            // The same delegate instance is needed to unsubscribe, which ValueSubscription does on
            // dispose.
            ProcessVariables.Subscribe(VariableServiceAddress, UpdateSliderPosition);
            ValueSubscription = new DisposeWrapper(() =>
            {
                ProcessVariables.Unsubscribe(VariableServiceAddress, UpdateSliderPosition);
            });

            LoadLocalizedText();
            EventCoordinator = new CyclicEventCoordinator(150);
        }

        /// <summary>
        /// Runs when the table's memory-operations property changes. The property value is negated
        /// before it is passed on, and the result, together with the address area and peripheral
        /// flag, decides whether the slider is enabled.
        /// </summary>
        private void UpdateMemoryOperationsState(object sender, EventArgs e)
        {
            var areaChecker = new SimTableDetailsViewWriteEnabler();
            // Whether writes are allowed depends on the memory-operations flag together with the
            // address area and peripheral flag.
            var shouldEnableModifications = areaChecker.ShouldModificationBeEnabled(
                !(bool) EnableMemoryOperationsProperty.PropertyValue,
                VariableServiceAddress.Area,
                VariableServiceAddress.IsPeripheral);
            ctrlSimSlider.Enabled = shouldEnableModifications;
        }

        /// <summary>
        /// Only Signed decodes as two's complement. Unsigned, Octal and Hexadecimal are all read as
        /// unsigned.
        /// </summary>
        private bool ValueIsSigned => ProcessValueFormat.FormatSelection == Format.Signed;

        private void LoadLocalizedText()
        {
            lblMinValue.Text = MultiLanguage.Load(() => Resource.ControlViewMin).ToString();
            lblMaxValue.Text = MultiLanguage.Load(() => Resource.ControlViewMax).ToString();
        }

        /// <summary>
        /// Called both by the value subscription and by UpdateSliderBounds, which passes the last
        /// stored bytes or a one-byte placeholder.
        /// </summary>
        private void UpdateSliderPosition(byte[] processValueBytes)
        {
            // Stored before the null, drag and thread checks, so a value that arrives mid-drag is
            // still kept and applied when the bounds next change.
            LastKnownProcessValue = processValueBytes ?? LastKnownProcessValue;

            // Skipping updates while dragging keeps incoming live values from pulling the slider
            // away from the user.
            if (processValueBytes == null || ctrlSimSlider.IsDragging)
            {
                return;
            }

            // Subscription callbacks may arrive off the UI thread, so they are re-posted to the UI
            // thread before any control is touched.
            if (UiThread.InvokeRequired)
            {
                // The same method runs again on the UI thread with the same bytes. Storing them a
                // second time changes nothing.
                UiThread.BeginInvoke(new Action<byte[]>(UpdateSliderPosition), new object[] {processValueBytes});
                return;
            }

            // Only numeric, enumeration and padded hex formats can be mapped to a slider position.
            // Any other format hides the whole min/slider/max row.
            if (!AcceptableFormats.Contains(ProcessValueFormat.FormatSelection))
            {
                flowPanel.Visible = false;
                return;
            }

            flowPanel.Visible = true;

            // The flag is the negated property value. An Input-area address is disabled only while
            // that negated value is false.
            bool areMemoryOperationsEnabled = !(bool) EnableMemoryOperationsProperty.PropertyValue;
            var inputOnlyBecauseOfInputArea =
                VariableServiceAddress.Area == Area.Input && !areMemoryOperationsEnabled;
            // This sets Enabled by its own rule on every live value, which overrides what
            // UpdateMemoryOperationsState set.
            ctrlSimSlider.Enabled = !inputOnlyBecauseOfInputArea;

            double uiPosition = 0;

            if (ProcessValueFormat.FormatSelection == Format.Float)
            {
                // Float rows use the double bounds. All other accepted formats use the integer
                // bounds below.
                var processValueDouble = ByteConverter.GetProcessValueDouble(processValueBytes);
                uiPosition = Scaler.ScaleDouble(processValueDouble, ProcessValueMinDouble, ProcessValueMaxDouble,
                    ctrlSimSlider.Minimum, ctrlSimSlider.Maximum);
            }
            else
            {
                var minimum = ProcessValueMin;
                var maximum = ProcessValueMax;
                var processValue = ByteConverter.GetProcessValueInt(processValueBytes, ValueIsSigned);

                // Scaling ensures the integer process values can be mapped to the premitted double range of the SliderControl.
                uiPosition = Scaler.ScaleIntegerToDouble(processValue, minimum, maximum,
                    ctrlSimSlider.Minimum, ctrlSimSlider.Maximum);
            }

            // A live value outside the user's min/max range pins the slider to the nearest end
            // instead of leaving the track.
            ctrlSimSlider.SliderPosition = ClampSliderValue(uiPosition);
        }

        /// <summary>
        /// Keeps a position inside the slider's range. For example, with a Maximum of 1000, a value
        /// of 1200 becomes 1000, and a value below Minimum becomes Minimum.
        /// </summary>
        private double ClampSliderValue(double sliderValue)
        {
            if (sliderValue > ctrlSimSlider.Maximum)
                sliderValue = ctrlSimSlider.Maximum;
            if (sliderValue < ctrlSimSlider.Minimum)
                sliderValue = ctrlSimSlider.Minimum;
            return sliderValue;
        }

        /// <summary>
        /// The value subscription and the memory-operations handler are removed before the bindings
        /// and the coordinator are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EnableMemoryOperationsProperty.PropertyChanged -=
                    UpdateMemoryOperationsState;

                ValueSubscription.Dispose();
                MinBinding.Dispose();
                MaxBinding.Dispose();
                components?.Dispose();
                EventCoordinator.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Wired to the slider's UserChangedValue event in InitializeComponent.
        /// </summary>
        private void OnUserMovedSlider(object sender, EventArgs e)
        {
            UpdateProcessValue();
        }

        private void UpdateProcessValue()
        {
            // Conversion happens right away, so the bytes reflect the slider position at the
            // moment of this event.
            var processValueBytes = ConvertSliderPositionToProcessValue();

            Action sendWritingNotification = () =>
            {
                // The bytes were captured when the slider moved, so a later move never changes a
                // write that is already queued.
                var writeRequest = new Dictionary<Address, byte[]> {[VariableServiceAddress] = processValueBytes};
                ProcessValueWriter.Write(writeRequest);
            };

            // Writes are not sent from the slider event itself. Only the last position stored
            // within one coordinator tick is written, and earlier ones are dropped. The
            // coordinator is assigned last in the constructor, so ?. covers a slider event raised
            // before that.
            EventCoordinator?.SetNextAction(sendWritingNotification);
        }

        /// <summary>
        /// The reverse of UpdateSliderPosition: it reads UserEnteredValue rather than
        /// SliderPosition and maps it from the slider range into the current limit range.
        /// </summary>
        private byte[] ConvertSliderPositionToProcessValue()
        {
            // Whole bytes only: a 16-bit address gives 2 bytes and a 32-bit address gives 4.
            var expectedByteCount = (int) (VariableServiceAddress.BitWidth / 8);
            double scaledSliderPosition;

            if (ProcessValueFormat.FormatSelection == Format.Float)
            {
                scaledSliderPosition = Scaler.ScaleDouble(ctrlSimSlider.UserEnteredValue,
                    ctrlSimSlider.Minimum, ctrlSimSlider.Maximum,
                    ProcessValueMinDouble, ProcessValueMaxDouble);

                // The byte count is passed so that the encoded value matches the address width.
                return ByteConverter.GetBytes(scaledSliderPosition, expectedByteCount);
            }
            else
            {
                var scaledNumber = Scaler.ScaleDoubleToInteger(ctrlSimSlider.UserEnteredValue,
                    ctrlSimSlider.Minimum, ctrlSimSlider.Maximum,
                    ProcessValueMin, ProcessValueMax);
                var isSigned = ProcessValueFormat.FormatSelection == Format.Signed;
                var buffer = ByteConverter.GetBytes(scaledNumber, expectedByteCount, isSigned);

                return buffer;
            }
        }

        /// <summary>
        /// Decodes both limits with the row's current format and signedness before comparing them,
        /// so the same bytes can compare differently under Signed and Unsigned.
        /// </summary>
        private bool IsMinLessThanMax(byte[] minBytes, byte[] maxBytes)
        {
            var valueIsSigned = ProcessValueFormat.FormatSelection == Format.Signed;

            if (ProcessValueFormat.FormatSelection == Format.Float)
            {
                var minValue = ByteConverter.GetProcessValueDouble(minBytes);
                var maxValue = ByteConverter.GetProcessValueDouble(maxBytes);

                // The comparison is strict, so a minimum equal to the maximum is rejected.
                return minValue < maxValue;
            }
            else
            {
                var minValue = ByteConverter.GetProcessValueInt(minBytes, valueIsSigned);
                var maxValue = ByteConverter.GetProcessValueInt(maxBytes, valueIsSigned);

                return minValue < maxValue;
            }
        }

        private void ValidateMinInput(object sender, CancelEventArgs e)
        {
            var converter = MinAdapter.TypeConverter;
            // The typed text is parsed into the same byte form as the stored limits and compared
            // with the stored maximum, not with the text in the max box.
            var newMinimum = (byte[]) converter.ConvertFromString(txtMin.Text);
            var currentMaximum = (byte[]) MaxAdapter.PropertyValue;
            var minimumIsBelowMaximum = IsMinLessThanMax(newMinimum, currentMaximum);

            if (minimumIsBelowMaximum)
                return;

            // Cancelling keeps focus in the box, and the last stored limit is restored and
            // selected so the user can retype it.
            e.Cancel = true;
            txtMin.Text = converter.ConvertToString(MinAdapter.PropertyValue);
            txtMin.SelectAll();
        }

        private void ValidateMaxInput(object sender, CancelEventArgs e)
        {
            var converter = MinAdapter.TypeConverter;
            var newMaximum = (byte[]) converter.ConvertFromString(txtMax.Text);
            var currentMinimum = (byte[]) MinAdapter.PropertyValue;
            var minimumIsBelowMaximum = IsMinLessThanMax(currentMinimum, newMaximum);

            if (minimumIsBelowMaximum)
                return;

            e.Cancel = true;
            // The stored maximum is written back and selected, mirroring ValidateMinInput.
            txtMax.Text = converter.ConvertToString(MaxAdapter.PropertyValue);
            txtMax.SelectAll();
        }

        /// <summary>
        /// Runs on every change to either limit. Only the fields for the current format are
        /// refreshed, and then the slider is repositioned against the new range.
        /// </summary>
        private void UpdateSliderBounds()
        {
            // The limits are stored as bytes in the adapters and decoded here with the row's
            // current format.
            if (ProcessValueFormat.FormatSelection == Format.Float)
            {
                ProcessValueMinDouble = ByteConverter.GetProcessValueDouble((byte[]) MinAdapter.PropertyValue);
                ProcessValueMaxDouble = ByteConverter.GetProcessValueDouble((byte[]) MaxAdapter.PropertyValue);
            }
            else
            {
                var valueIsSigned = ProcessValueFormat.FormatSelection == Format.Signed;
                ProcessValueMin = ByteConverter.GetProcessValueInt((byte[]) MinAdapter.PropertyValue, valueIsSigned);
                ProcessValueMax = ByteConverter.GetProcessValueInt((byte[]) MaxAdapter.PropertyValue, valueIsSigned);
            }

            // Before any value has arrived, a one-byte buffer stands in so that the format and
            // visibility checks still run.
            UpdateSliderPosition(LastKnownProcessValue ?? new byte[1]);
        }

        /// <summary>
        /// Builds the static layout: the tag label on top, with flowPanel below holding the min
        /// box, the slider panel and the max box. The slider's UserChangedValue handler is attached
        /// here, before the constructor puts the slider into its host.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTagAndAddress = new Label();
            this.lblValue = new Label();
            this.flowPanel = new FlowLayoutPanel();
            this.pnlMinValue = new Panel();
            this.txtMin = new TextBox();
            this.lblMinValue = new Label();
            this.pnlSlider = new Panel();
            this.ctrlSimSlider = new SimSliderCtrl();
            this.pnlMaxValue = new Panel();
            this.txtMax = new TextBox();
            this.lblMaxValue = new Label();
            this.flowPanel.SuspendLayout();
            this.pnlMinValue.SuspendLayout();
            this.pnlSlider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.ctrlSimSlider)).BeginInit();
            this.pnlMaxValue.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTagAndAddress
            // 
            this.lblTagAndAddress.AutoSize = true;
            this.lblTagAndAddress.Font = new System.Drawing.Font("Siemens TIA Portal Basic", 8F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.lblTagAndAddress.Location = new System.Drawing.Point(16, 14);
            this.lblTagAndAddress.Name = "lblTagAndAddress";
            this.lblTagAndAddress.Size = new System.Drawing.Size(93, 16);
            this.lblTagAndAddress.TabIndex = 13;
            this.lblTagAndAddress.Text = "Tag[address]";
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(239, 20);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(0, 17);
            this.lblValue.TabIndex = 4;
            this.lblValue.Visible = false;
            // 
            // flowPanel
            // 
            this.flowPanel.Controls.Add(this.pnlMinValue);
            this.flowPanel.Controls.Add(this.pnlSlider);
            this.flowPanel.Controls.Add(this.pnlMaxValue);
            this.flowPanel.Location = new System.Drawing.Point(11, 33);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new System.Drawing.Size(825, 67);
            this.flowPanel.TabIndex = 15;
            // 
            // pnlMinValue
            // 
            this.pnlMinValue.AutoSize = true;
            this.pnlMinValue.Controls.Add(this.txtMin);
            this.pnlMinValue.Controls.Add(this.lblMinValue);
            this.pnlMinValue.Location = new System.Drawing.Point(3, 3);
            this.pnlMinValue.Name = "pnlMinValue";
            this.pnlMinValue.Size = new System.Drawing.Size(110, 48);
            this.pnlMinValue.TabIndex = 18;
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(7, 24);
            this.txtMin.Margin = new Padding(3, 2, 3, 2);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(100, 22);
            this.txtMin.TabIndex = 13;
            // 
            // lblMinValue
            // 
            this.lblMinValue.AutoSize = true;
            this.lblMinValue.Location = new System.Drawing.Point(4, 5);
            this.lblMinValue.Margin = new Padding(4, 0, 4, 0);
            this.lblMinValue.Name = "lblMinValue";
            this.lblMinValue.Size = new System.Drawing.Size(30, 17);
            this.lblMinValue.TabIndex = 12;
            this.lblMinValue.Text = "Min";
            // 
            // pnlSlider
            // 
            this.pnlSlider.Location = new System.Drawing.Point(119, 3);
            this.pnlSlider.Name = "pnlSlider";
            this.pnlSlider.Size = new System.Drawing.Size(299, 62);
            this.pnlSlider.TabIndex = 19;
            this.pnlSlider.BackColor = System.Drawing.Color.FromArgb(178, 178, 178);
            // 
            // ctrlSimSlider
            // 
            this.ctrlSimSlider.TabIndex = 19;
            this.ctrlSimSlider.UserChangedValue += OnUserMovedSlider;
            // 
            // pnlMaxValue
            // 
            this.pnlMaxValue.AutoSize = true;
            this.pnlMaxValue.Controls.Add(this.txtMax);
            this.pnlMaxValue.Controls.Add(this.lblMaxValue);
            this.pnlMaxValue.Location = new System.Drawing.Point(424, 3);
            this.pnlMaxValue.Name = "pnlMaxValue";
            this.pnlMaxValue.Size = new System.Drawing.Size(106, 48);
            this.pnlMaxValue.TabIndex = 20;
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(3, 24);
            this.txtMax.Margin = new Padding(3, 2, 3, 2);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(100, 22);
            this.txtMax.TabIndex = 10;
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.AutoSize = true;
            this.lblMaxValue.Location = new System.Drawing.Point(4, 5);
            this.lblMaxValue.Margin = new Padding(4, 0, 4, 0);
            this.lblMaxValue.Name = "lblMaxValue";
            this.lblMaxValue.Size = new System.Drawing.Size(33, 17);
            this.lblMaxValue.TabIndex = 11;
            this.lblMaxValue.Text = "Max";
            // 
            // SimTableSliderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowPanel);
            this.Controls.Add(this.lblTagAndAddress);
            this.Controls.Add(this.lblValue);
            this.Margin = new Padding(3, 2, 3, 2);
            this.Name = "SimTableSliderControl";
            this.Size = new System.Drawing.Size(919, 138);
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.pnlMinValue.ResumeLayout(false);
            this.pnlMinValue.PerformLayout();
            this.pnlSlider.ResumeLayout(false);
            this.pnlSlider.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.ctrlSimSlider)).EndInit();
            this.pnlMaxValue.ResumeLayout(false);
            this.pnlMaxValue.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
