using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{

    /// <summary>
    /// Eine PropertyContainer, der in der Toolbar angezeigt wird.
    /// Er fungiert als Container für die anderen Toolbarfelder (Sequence, Task, Zoomfaktor, Partition) und
    /// bietet über Indexierung Zugriff auf diese.
    /// </summary>
    class ToolBarPropertyContainer : IPropertyContainer
    {
        /// <summary>
        /// Eigenschaft: Zoom.
        /// </summary>
        private ToolBarPropertyAdapterZoom m_AdapterZoom;

        /// <summary>
        /// Eigenschaft: Task. 
        /// </summary>
        private IPropertyAdapter m_AdapterTask;

        /// <summary>
        /// Eigenschaft: Sequence.
        /// </summary>
        private IPropertyAdapter m_AdapterSequence;

        /// <summary>
        /// Eigenschaft: Partition.
        /// </summary>
        private ToolBarPropertyAdapterPartition m_AdapterPartition; 
        
        /// <summary>
        /// Ereignis für Änderungen am Container.
        /// </summary>
        protected event EventHandler m_ObjectChangedEvent ;

        /// <summary>
        /// Konstruktur. Erstellt für jeden Editor eine eigene Instanz, versorgt durch den Editor.
        /// </summary>
        /// <param name="editor">Der SFC-/CFCEditor</param>
        /// <param name="editorType">Typ des Editors</param>
        public ToolBarPropertyContainer(EsEditorView editor, int editorType)
        {
            // This constructor fills zoom, task and partition. m_AdapterSequence stays null, so
            // the sequence lookup yields null.
            m_AdapterZoom = new ToolBarPropertyAdapterZoom(editor, editorType);
            // The task adapter is taken from the editor's own property container rather than
            // created, so the toolbar and the editor share one instance.
            m_AdapterTask = editor.PropertyContainer["ControlFlow.Task"];        
            m_AdapterPartition = new ToolBarPropertyAdapterPartition(editor); 
        }

        /// <summary>
        /// Konstruktur für den anderen Toolbar-Container. Hier ist nur die Taskproperty belegt.
        /// </summary>
        /// <param name="adapterTask">Adapter auf die Tasklist der Hauptklasse.</param>
        public ToolBarPropertyContainer(IPropertyAdapter adapterTask)
        {
            // m_AdapterPartition also stays null here, so EditorClosed does nothing and the
            // partition lookup yields null.
            m_AdapterZoom          = null;
            m_AdapterSequence      = null;
            m_AdapterTask          = adapterTask;
        }

        /// <summary>
        /// Meldet eine Änderung des Zoomfaktors an die Toolbar.
        /// </summary>
        /// <param name="zoomFactor">Der neue Zoomfaktor</param>
        internal void ZoomChanged(float zoomFactor)
        {
            // The check is needed for containers built with the task-only constructor.
            if (m_AdapterZoom != null)
            {
                m_AdapterZoom.SetZoom(zoomFactor);
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn der Editor geschlossen wird. 
        /// </summary>
        internal void EditorClosed()
        {
            if (m_AdapterPartition != null)
            {
                m_AdapterPartition.EditorClosed();
            }
        }

        /// <summary>
        /// Anmeldeschnittstelle für IPropertyContainer-Änderungsereignissen
        /// </summary>
        event EventHandler IPropertyContainer.ObjectChanged
        {
            add
            {
                m_ObjectChangedEvent += value;
            }

            remove
            {
                if (m_ObjectChangedEvent != null)
                {
                    m_ObjectChangedEvent -= value;
                }
            }
        }

        // Unnötig.
        IList<string> IPropertyContainer.Properties
        {
            // Returns null instead of a name list; fields are reached only by name through the
            // indexer.
            get { return null; }
        }

        /// <summary>
        /// Der Indexer greift auf die verschiedenen Properties zu. Der Zugriff muss über den FullQualifiedName erfolgen.
        /// </summary>
        /// <param name="name">Der FullQualifiedName der geforderten Property.</param>
        /// <returns>Die geforderte Property</returns>
        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get {
                IPropertyAdapter retVal = null;
                // Names must match exactly. Unknown names yield null, as do fields the chosen
                // constructor left unset.
                switch(name)
                {
                    case "FunctionCharts.ZoomComboBox" :
                        retVal = m_AdapterZoom;
                        break;

                    case "FunctionCharts.SequenceComboBox":
                        retVal = m_AdapterSequence;
                        break;

                    case "FunctionCharts.TaskComboBox":
                        retVal = m_AdapterTask;
                        break;

                    case "FunctionCharts.PartitionComboBox":
                        retVal = m_AdapterPartition;
                        break;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Löst das Event für geänderte Properties aus.
        /// </summary>        
        protected void ObjectChange(System.EventArgs eventArgs)
        {
            // Fires only when at least one handler is registered.
            if (m_ObjectChangedEvent != null)
                m_ObjectChangedEvent(this, eventArgs);
        }

    }
}
