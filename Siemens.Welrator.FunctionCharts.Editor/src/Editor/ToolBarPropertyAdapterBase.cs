using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Resources;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Die Klasse stellt einen Adapter auf eine Property dar, der in der Toolbar angebunden wird.
    /// Dazu implementiert der Adapter die Schnittstelle IPropertyAdapter. Er wird in einem
    /// entsprechenden Container (Klasse ToolBarPropertyContainer) verwaltet, der die komplette Toolbar repräsentiert
    /// und als Gesamtheit in der Toolbar dargestellt wird.
    /// </summary>
    abstract class ToolBarPropertyAdapterBase : IPropertyAdapter, IServiceProvider
    {
        private EsEditorView m_Editor        = null;
        private string       m_PropertyName  = null;
        private TypeConverter m_TypeConverter = null;

        /// <summary>
        /// Kapselt den Zugriff auf den Editor
        /// </summary>
        protected virtual EsEditorView Editor
        {
            get
            {
                return m_Editor;
            }
        }

        /// <summary>
        /// These abstract members back the explicit IPropertyAdapter members one to one. SetValue
        /// serves the PropertyValue setter, and SetValueDirect serves SetValueWithoutCommand.
        /// </summary>
        protected abstract void SetValueDirect(object value);
        protected abstract Type GetPropertyType();
        protected abstract object GetValue();
        protected abstract void SetValue(object val);
        protected abstract bool IsReadOnly();
        protected abstract object GetService(Type serviceType);
        protected abstract void InitChangeEvents();
        protected abstract void RemoveChangeEvents();

        protected event EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChangedEvent;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="editor">Der Editor-Kontext</param>
        /// <param name="name">Der Name der Property</param>
        /// <param name="typeConverter">Konvertierungsklasse</param>
        public ToolBarPropertyAdapterBase(EsEditorView editor, string name, TypeConverter typeConverter)
        {
            // The editor is kept for the adapter's lifetime, and subclasses reach it through the
            // Editor property.
            m_Editor = editor;
            m_PropertyName = name;
            m_TypeConverter = typeConverter;
        }

        #region IPropertyAdapter Members

        /// <summary>
        /// Ist die Property sichtbar?
        /// </summary>
        bool IPropertyAdapter.Browsable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Ist die Property aktiviert?
        /// </summary>
        bool IPropertyAdapter.Enable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Event für Änderungen an der Property
        /// </summary>
        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        {
            add
            {
                // The first subscriber hooks the editor's change events through InitChangeEvents.
                // Later subscribers only join the delegate list, so the editor is hooked once per
                // adapter while any handler is registered.
                if (m_PropertyChangedEvent == null)
                {
                    InitChangeEvents();
                }
                m_PropertyChangedEvent += value;
            }

            remove
            {
                if (m_PropertyChangedEvent != null)
                {
                    m_PropertyChangedEvent -= value;
                }
                // Once the last handler is gone the delegate is null, and the editor events are
                // released through RemoveChangeEvents. This also runs on a remove when no handler
                // was ever added.
                if (m_PropertyChangedEvent == null)
                {
                    RemoveChangeEvents();
                }
            }
        }

        /// <summary>
        /// Der Name der Property
        /// </summary>
        string IPropertyAdapter.PropertyName
        {
            get
            {
                return m_PropertyName;
            }
        }

        /// <summary>
        /// Der owner der Property, nicht erforderlich
        /// </summary>
        object IPropertyAdapter.PropertyOwner
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Der Typ der Property
        /// </summary>
        Type IPropertyAdapter.PropertyType
        {
            get
            {
                return GetPropertyType();
            }
        }

        /// <summary>
        /// Der Wert der Property
        /// </summary>
        object IPropertyAdapter.PropertyValue
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Die Property ist read-only
        /// </summary>
        bool IPropertyAdapter.ReadOnly
        {
            get
            {
                return IsReadOnly();
            }
        }


        /// <summary>
        /// Direkte Änderung der Property. 
        /// Wird benutzt um Änderungen zu behandeln, die nicht über Undo möglich und auch nicht notwendig sind.
        /// </summary>
        /// <param name="value"></param>
        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            SetValueDirect(value);
        }

        /// <summary>
        /// Der typeconverter für die Property. 
        /// Wird verwendet, um die Property im String-Format darzustellen.
        /// </summary>
        TypeConverter IPropertyAdapter.TypeConverter
        {
            get
            {
                // With no converter given to the constructor, the default converter for
                // GetPropertyType() is looked up on every access rather than cached.
                if (m_TypeConverter == null)
                {
                    return TypeDescriptor.GetConverter(GetPropertyType());
                }
                else
                {
                    return m_TypeConverter;
                }
            }
        }

        object IPropertyAdapter.TypeEditor
        {
            get
            {
                return null;
            }
        }
                
        /// <summary>
        /// Direkt implementierter Service um Zugriff auf IPropertyValidateValue.
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Forwards to the abstract GetService so each adapter decides which services it
            // exposes. The zoom and sequence adapters return themselves for IPropertyValidateValue
            // and null for anything else.
            return GetService(serviceType);
        }

        #endregion

        /// <summary>
        /// Löst das Event für geänderte Properties aus.
        /// </summary>        
        protected void PropertyChange(PropertyAdapterUpdateEventArgs eventArgs)
        {
            // Fires only when at least one handler is registered; with none the call does nothing.
            if (m_PropertyChangedEvent != null)
                m_PropertyChangedEvent(this, eventArgs);
        }
    }
}
