using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  /// <summary>
  /// Provides the ability to view, select and switch among the partitions in an FC or ST project in the TIA Portal. The partitions are shown as a combo box
  /// on the tool bar of the editor.
  /// </summary>
  internal class ToolBarPropertyAdapterPartition : ToolBarPropertyAdapterBase, IPropertyValidateValue
  {
    private CfcEditor m_Editor;

    /// <summary>
    /// Cached when the change events are registered, so that the same instance can be unsubscribed
    /// later even after the editor has moved to another partition.
    /// </summary>
    private IDomainObject m_CurrentPartition;

    
    /// <summary>
    /// The adapter uses a PartitionTypeConverter built on the same view, so the combo box lists the
    /// partitions of this editor.
    /// </summary>
    public ToolBarPropertyAdapterPartition(EsEditorView editor) :
      base(editor, "FunctionCharts.PartitionComboBox", new PartitionTypeConverter(editor))
    {
      // Null when the view is not a CfcEditor. Every member then acts as if no editor were open:
      // no value, no validation success, and SetValue does nothing.
      m_Editor = editor as CfcEditor;
    }


    /// <summary>
    /// Called when the editor has been closed. Unregisters the events and reset the editor and the current partition to null.
    /// </summary>
    public void EditorClosed()
    {
      // Unsubscribing has to happen while m_Editor is still set, or the DiagramSwitchedEvent
      // handler would stay attached. Once m_Editor is null, InitChangeEvents returns at once and
      // nothing is subscribed again.
      RemoveChangeEvents();
      m_Editor = null;
      InitChangeEvents();

      // PropertyChanged must be explicitly made public even though the base class uses this event
      // as otherwise the property will not have been forced to become valid and enabled.
      PropertyChange(new PropertyAdapterUpdateEventArgs((PropertyChangedReason)0xFFFF, true, false));
    }


    /// <summary>
    /// Validates the partition selection from the current partition objects for the editor.
    /// </summary>
    /// <param name="inputValue">The value to be validated.</param>
    /// <param name="typeContext">Unused.</param>
    /// <param name="cultureInfo">Unused.</param>
    /// <param name="errorInfo">Unused.</param>
    /// <returns>True if the passed in value corresponds to a partition object, otherwise false.</returns> 
    public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo,
      IErrorInfo errorInfo)
    {
      // Make sure the partition to be selected is one that exists for the 
      // corresponding CFC or ST in the selected PLC project.
      if (m_Editor != null)
      {
        IEnumerable<IDomainObject> partitions = m_Editor.GetAllPartitions();
        foreach (IDomainObject partition in partitions)
        {
          // Matching is by exact name. A value that is not a string is compared as null.
          if (inputValue as string == partition.Name)
          {
            return true;
          }
        }
      }
      return false;
    }


    /// <summary>
    /// Gets the type of the property, in this case <see cref="string"/>.
    /// </summary>
    protected override Type GetPropertyType()
    {
      return typeof(string);
    }


    /// <summary>
    /// Gets an interface implemented by the class type, given the type of the interface.
    /// In this case it's <see cref="IPropertyValidateValue"/>.
    /// </summary>
    /// <param name="serviceType">The type of service requested.</param>
    protected override object GetService(Type serviceType)
    {
      // Only validation is offered as a service, so typed input is checked through ValidateValue.
      if (serviceType == typeof(IPropertyValidateValue))
      {
        return this;
      }
      return null;
    }


    /// <summary>
    /// Gets the name of the current partition in the open CFC or ST.
    /// </summary>
    protected override object GetValue()
    {
      return GetCurrentPartition()?.Name;
    }


    /// <summary>
    /// Finds and returns the current partition in the current CFC or ST according to the open editor.
    /// If no editor is open, returns null.
    /// </summary>
    /// <returns>The current partition in the current CFC or ST according to the open editor.</returns>
    private IDomainObject GetCurrentPartition()
    {
      if (m_Editor == null)
      {
        return null;
      }

      // This prefers the partition captured at subscription time. It asks the editor only if no
      // partition was current when the events were registered.
      return m_CurrentPartition ?? m_Editor.GetCurrentPartition();
    }


    /// <summary>
    /// Registers the <see cref="OnPropertyChanged"/> event handler for the <see cref="CfcEditor.DiagramSwitchedEvent"/> event, causing the
    /// event handler to be called whenever diagrams are switched. 
    /// Also registers <see cref="OnPropertyChanged"/> for the <c>ObjectChangedEvent</c> event of <see cref="m_CurrentPartition"/>,
    /// so that changes of the current partition update the property.
    /// </summary>
    protected override void InitChangeEvents()
    {
      if (m_Editor == null)
      {
        return;
      }

      m_Editor.DiagramSwitchedEvent += OnPropertyChanged;

      // The event subscription follows whichever partition is current at this moment. After a
      // diagram switch, OnPropertyChanged moves it to the new partition.
      m_CurrentPartition = m_Editor.GetCurrentPartition();
      if (m_CurrentPartition != null)
      {
        m_CurrentPartition.ObjectChangedEvent += OnPropertyChanged;
      }
    }


    private void OnPropertyChanged(object sender, EventArgs e)
    {
      // Remove runs before Init so that each event is subscribed only once, and so the old
      // partition's ObjectChangedEvent is released before the new partition is taken.
      RemoveChangeEvents();
      InitChangeEvents();

      // PropertyChanged must be explicitly made public even though the base class uses this event
      // as otherwise the property will not have been forced to become valid and enabled.
      PropertyChange(new PropertyAdapterUpdateEventArgs((PropertyChangedReason)0xFFFF, true, false));
    }

    protected override bool IsReadOnly()
    { 
      return false;
    }

    protected override void RemoveChangeEvents()
    {
      if (m_CurrentPartition != null)
      {
        m_CurrentPartition.ObjectChangedEvent -= OnPropertyChanged;
        m_CurrentPartition = null;
      }

      if (m_Editor != null)
      {
        m_Editor.DiagramSwitchedEvent -= OnPropertyChanged;
      }
    }


    /// <summary>
    /// If the given value corresponds to a partition object registered with the current CFC or ST along with the PLC project,
    /// switches the editor to the corresponding diagram. Called when the selection is actually changed by the user after the combo box
    /// has been populated.
    /// </summary>
    /// <param name="val">The partition object selected by the user.</param>
    protected override void SetValue(object val)
    {
      if (m_Editor == null)
      {
        return;
      }

      var converter = ((IPropertyAdapter)this).TypeConverter as PartitionTypeConverter;

      // Make sure we have an existing selection.  
      // Then pass the corresponding partition on to m_Editor, which actually switches the editor.
      IEnumerable<IDomainObject> partitions = m_Editor.GetAllPartitions();
      foreach (IDomainObject partition in partitions)
      {
        // The first partition with a matching name is used. A name not in the list leaves the
        // editor unchanged.
        if (val as string == partition.Name)
        {
          // The editor switches by diagram, not by partition, so the partition's wiring diagram
          // service is what gets passed on.
          IWiringEditorDiagram wiringEditorDiagram = partition.GetService<IWiringEditorDiagram>();
          m_Editor.SwitchDiagram(wiringEditorDiagram);
          return;
        }
      }
    }


    /// <summary>
    /// The direct path behaves the same as SetValue and switches the diagram.
    /// </summary>
    protected override void SetValueDirect(Object value)
    {
      SetValue(value);
    }


    /// <summary>
    /// Defines a <see cref="StringConverter"/> that returns a list of the currently available partitions in the 
    /// already selected CFC or ST.
    /// </summary>
    private class PartitionTypeConverter : StringConverter
    {
      /// <summary>
      /// This reference is separate from the adapter's m_Editor and is not cleared by EditorClosed.
      /// </summary>
      private CfcEditor m_Editor;

      public PartitionTypeConverter(EsEditorView editor)
      {
        m_Editor = editor as CfcEditor;
      }


      /// <summary>
      /// Returns a standard value collection of all partitions in the current FC or ST.
      /// </summary>
      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
        // Populate the partition list
        List<string> partitionNames = new List<string>();
        // With no CfcEditor the list is empty, not null.
        if (m_Editor != null)
        {
          IEnumerable<IDomainObject> partitions = m_Editor.GetAllPartitions();
          foreach (IDomainObject partition in partitions)
          {
            partitionNames.Add(partition.Name);
          }
        }
        return new StandardValuesCollection(partitionNames);
      }
      

      /// <summary>
      /// Exclusive means only names from the list can be chosen; free text is not accepted.
      /// </summary>
      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
        return true;
      }


      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
        return true;
      }
    }
  }
}
