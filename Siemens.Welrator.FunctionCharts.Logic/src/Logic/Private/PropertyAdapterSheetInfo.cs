namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.Basics.DataBinding;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using System.Drawing;

  /// <summary>
  /// PropertyAdapter that provides 'SheetInfo'
  /// </summary>
  internal sealed class PropertyAdapterSheetInfo : PropertyAdapterBase {
    private readonly IPositionable m_Positionable;
    private readonly IDomainObject m_WiringChart;
    private IDomainObject m_Partition;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyAdapterSheetInfo"/> class.
    /// </summary>
    public PropertyAdapterSheetInfo(string name, IPositionable positionable)
      : base(name, typeof(string)) {
      m_Positionable = positionable;
      m_WiringChart = positionable.GetWiringChart();
    }
    /// <inheritdoc />
    public override object PropertyOwner {
      get {
        return m_Positionable;
      }
    }
    /// <inheritdoc />
    public override object PropertyValue {
      // The cached partition is only set while listeners are attached; otherwise it is looked up
      // on every read.
      get {
        // the partition of the positionable
        var partition = m_Partition ?? GetPartition();

        if(partition == null) {
          // When no partition matches, the result is an empty string, not null.
          return string.Empty;
        }

        // Auto layout positions always show the partition name without a sheet number.
        var location = PositionHelper.GetLocation(m_Positionable);

        // if the given positionable resides in Manual Layout Mode
        if(!PositionHelper.IsAuto(location)) {
          // For some reason the page size is sometimes null.
          // In this case, we don't output the sheet number.
          var pageSize = (PageSize)m_WiringChart.GetAttribute(DomainObjectIds.WiringChart.Attributes.PageSize);
          var page = EditorHelper.EditorPage.GetSize(pageSize);

          if(page != null) {
            // Sheets are numbered row by row starting at 1, e.g. x 2 and y 1 on a chart with 3
            // columns give 1 * 3 + 2 + 1 = 6.
            var columns = (int)m_WiringChart.GetAttribute(DomainObjectIds.WiringChart.Attributes.Columns);
            var rows = (int)m_WiringChart.GetAttribute(DomainObjectIds.WiringChart.Attributes.Rows);
            var x = location.X / page.Size.Width;
            var y = location.Y / page.Size.Height;

            // Positions outside the configured columns and rows fall back to the bare partition
            // name.
            if(x < columns && y < rows) {
              var number = (y * columns + x + 1).ToString();

              // Show the partition with the correct sheet number
              return partition.Name + " (" + number + ")";
            }
          }
        }

        return partition.Name;
      }
    }
    /// <inheritdoc />
    public override bool Browsable {
      get {
        return true;
      }
    }
    /// <inheritdoc />
    public override bool ReadOnly {
      get {
        return true;
      }
    }
    /// <inheritdoc />
    protected override void EnableEvent() {
      m_Positionable.DomainObject.ObjectChangedEvent += this.OnPositionableChanged;
      m_WiringChart.ObjectChangedEvent += this.OnWiringChartChanged;

      // Subscribes first, then caches the partition only if listeners exist.
      this.UpdatePartition();
    }
    /// <inheritdoc />
    protected override void DisableEvent() {
      // If no listeners remain, this clears the cached partition and detaches its handler before
      // the other handlers are removed.
      this.UpdatePartition();

      m_WiringChart.ObjectChangedEvent -= this.OnWiringChartChanged;
      m_Positionable.DomainObject.ObjectChangedEvent -= this.OnPositionableChanged;
    }
    /// <summary>
    /// Gets the partition of the positionable.
    /// </summary>
    private IDomainObject GetPartition() {
      // Only wiring charts of this object type are searched; any other type, or no matching file
      // id, returns null.
      if(m_WiringChart.GetObjectType().Id == DomainObjectIds.Cfc.Type) {
        var fileId = PositionHelper.GetPartitionId(m_Positionable);

        foreach(var partition in m_WiringChart.EnumerateLinkedObjects(10505)) {
          if(object.Equals(fileId, partition.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Id))) {
            return partition;
          }
        }
      }

      return null;
    }
    /// <summary>
    /// Starts/Stops the observation of the sheet name sources.
    /// </summary>
    private void UpdatePartition() {
      // remove current sheet observation
      if(m_Partition != null) {
        m_Partition.ObjectChangedEvent -= this.OnPartitionChanged;
      }

      // The handler moves from the old partition to the new one, so at most one partition is
      // observed at a time.
      m_Partition = m_PropertyChanged.HasListeners ? this.GetPartition() : null;

      // add new sheet observation
      if(m_Partition != null) {
        m_Partition.ObjectChangedEvent += this.OnPartitionChanged;
      }
    }
    /// <summary>
    /// Occurs when the positionable that is associated with this property adapter changed.
    /// </summary>
    private void OnPositionableChanged(object sender, DomainObjectChangedEventArgs e) {
      // A changed partition id must be re-resolved before notifying, or PropertyValue would read
      // the old cached partition.
      if(e.Contains(m_Positionable.PartitionIdAttribute)) {
        this.UpdatePartition();
        this.OnObjectChanged();
      } else if(e.Contains(m_Positionable.LocationAttribute)) {
        this.OnObjectChanged();
      }
    }
    /// <summary>
    /// Occurs when the wiring chart that is associated with this property changed.
    /// </summary>
    private void OnWiringChartChanged(object sender, DomainObjectChangedEventArgs e) {
      if(e.Contains(DomainObjectIds.WiringChart.Attributes.PageSize)
        || e.Contains(DomainObjectIds.WiringChart.Attributes.Rows)
        || e.Contains(DomainObjectIds.WiringChart.Attributes.Columns)) {
        this.OnObjectChanged();
      }
    }
    /// <summary>
    /// Occurs when the partition is changed.
    /// </summary>
    private void OnPartitionChanged(object sender, DomainObjectChangedEventArgs e) {
      // Re-resolves the partition because any change to it, including its file id, may change
      // which partition matches.
      this.UpdatePartition();
      this.OnObjectChanged();
    }
    /// <summary>
    /// Occurs when any domain object changed.
    /// </summary>
    private void OnObjectChanged() {
      // No notifications are raised for a deleted positionable.
      if(!m_Positionable.DomainObject.IsDeleted) {
        this.OnPropertyChanged(false);
      }
    }
  }
}
