/*
 * Wraps a Program for browsing and property display in one of three views: Normal, Complex (a
 * program that has nested programs and is accessible in the CSInterface area), or Flat (a complex
 * program shown as a plain chart). Most members forward to the wrapped Program, while the view
 * kind changes the name, icons, browsable type and exposed relations. A Complex view offers a
 * "FlatProgram" relation yielding a Flat wrapper of the same program, and a "NestedPrograms"
 * relation whose items are rewrapped one by one. Subscribing to the monitor event opens the
 * nested-program collection and hooks its change event and the program's environment event,
 * relaying both as delayed mutation notifications.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.ClassFramework.PropertyTypes;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PNVProgram: IServiceProvider, IPropertyContainer, IBrowsable, IStrongCommonObjectIdSupport, WrappedBrowsableCollection.IMonitor
	{
		public enum Kind
		{
			Normal,
			Complex,
			Flat
		}

        private readonly Program m_Program;
		private readonly Kind m_Kind;
		/// <summary>
		/// Listeners of the monitor event; m_NestedPrograms is filled when EventHelper.AddListener
		/// reports true and cleared when RemoveListener reports true.
		/// </summary>
		private EventHandler<EventArgs> m_ObjectMutated;
		private ICoreObjectCollection m_NestedPrograms;

		public bool Complex
		{
			get { return m_Kind == Kind.Complex; }
		}

		private PNVProgram(Program program, Kind kind)
		{
			m_Program = program;
			m_Kind = kind;
		}

		public static PNVProgram Create(Program program)
		{
            // Example: an accessible program with one nested-program link gives Complex; zero
            // links, or no CSInterface access, gives Normal. Create never yields Flat, which only
            // comes from the "FlatProgram" relation.
            Kind complexity = program.IsAccessible(AccessArea.CSInterface) && Tools.GetLinkedObjectCount(program.CoreObject, ProgramData2.NestedPrograms) > 0
				? Kind.Complex : Kind.Normal;

			return new PNVProgram(program, complexity);
		}

		public override bool Equals(object obj)
		{
			PNVProgram other = obj as PNVProgram;
			// The kind takes part in equality, so Flat and Complex wrappers of the same program
			// are distinct objects for browsing.
			return other != null && m_Program.Equals(other.m_Program) && m_Kind == other.m_Kind;
		}

		public override int GetHashCode()
		{
			return m_Program.GetHashCode() + m_Kind.GetHashCode();
		}

		public object GetService(Type serviceType)
		{
            // Returns itself for these interfaces so callers get the kind-aware overrides rather
            // than the program's own implementations.
            if (serviceType == typeof(IPropertyContainer) || serviceType == typeof(IBrowsable) || serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                return this;
            }

			return m_Program.GetService(serviceType);
		}

		public event EventHandler ObjectChanged
		{
			add { m_Program.PropertyContainer.ObjectChanged += value; }
			remove { m_Program.PropertyContainer.ObjectChanged -= value; }
		}

		public IList<string> Properties
		{
			get { return m_Program.PropertyContainer.Properties; }
		}

		public IPropertyAdapter this[string name]
		{
            get
            {
	            switch (name)
	            {
	            // Only the Flat view replaces the name, with the shared "Chart" string; other
	            // kinds break out to the program's own property.
	            case "FunctionCharts.Name":
	                if (m_Kind == Kind.Flat)
	                {           
	                    return new PropertyAdapterMultiString(name, this, SharedResources.GetString("Chart"));
	                }
	                break;

	            case "Icon":
	                // Normal has no case here and ends at the break, so it keeps the program's own
	                // icon.
	                switch (m_Kind)
	                {
		            case Kind.Complex:
	                    return new PropertyAdapterIcon(name, m_Program, SharedResources.GetImage("IconComplexProgram"));

	                case Kind.Flat:
	                    return new PropertyAdapterIcon(name, m_Program, SharedResources.GetImage("IconEditProgram"));
	                }
	                break;

	            case "FinalIcon":
	                switch (m_Kind)
	                {
	                case Kind.Normal:
	                case Kind.Complex:
	                    {
	                        IGenericPropertyAdapterProvider pap = Tools.LoadDlc<IGenericPropertyAdapterProvider>(m_Program.WorkingContext, "Siemens.Automation.CommonServices.IconPropertyAdapterProvider");
	                        return pap.GetPropertyAdapter("FinalIcon", this);
	                    }

	                case Kind.Flat:
	                    // Flat reuses the Icon adapter above, so its final icon is the
	                    // edit-program image.
	                    return this["Icon"];
	                }
	                break;
	            }

	            // Reached for every name not handled above and for kinds that broke out of the
	            // inner switches.
	            return m_Program.PropertyContainer[name];
            }
		}

        public IBrowsableTypeInfo GetBrowsableType()
        {
            IBrowsableTypeInfo baseType = ((IBrowsable)m_Program).GetBrowsableType();

            // Complex programs get a hierarchy type with the ComplexProgram id, built over the
            // program's own type as its base.
            if (m_Kind == Kind.Complex)
            {
                return CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(this, baseType, "Siemens.Welrator.FunctionCharts.ComplexProgram",
                                                                           new IBrowsableTypeInfo[] { baseType }, true);
            }

            return baseType;
        }

		public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name decides the case; the rest are passed on unchanged.
			switch (relationNames[0])
			{
			case "Parent":
				// When the core object has a browsing proxy the parent relation returns null;
				// otherwise a parent Program is wrapped through Create, so its kind is worked out
				// again.
				if (FolderHelper.GetBrowsingProxy(m_Program.CoreObject) == null)
				{
					Program parentProgram = m_Program.Parent as Program;

					if (parentProgram != null)
					{
						return Common.BrowsableHelper.MakeCollection(Create(parentProgram), collectionBehavior);
					}

					return Common.BrowsableHelper.GetRelatedDomainBrowsables(m_Program.CoreObject, relationNames, filter, sorter, collectionBehavior);
				}
				return null;

			case "FlatProgram":
				if (m_Kind == Kind.Complex)
				{
					return Common.BrowsableHelper.MakeCollection(new PNVProgram(m_Program, Kind.Flat), collectionBehavior);
				}
				break;
			
			case "NestedPrograms":
				if (m_Kind == Kind.Complex)
				{
					IBrowsableCollection coreCollection = Common.BrowsableHelper.GetRelatedCoreBrowsables(m_Program.CoreObject, relationNames, null, null, null, collectionBehavior);
					return new WrappedBrowsableCollection(coreCollection, ConvertCoreToProgramBrowsable, filter, sorter, m_Program.WorkingContext);
				}
				break;

			// Complex programs expose no variable roots or IO variables; other kinds fall through
			// to the program.
			case "VariableRoots":
			case "IOVariables":
				if (m_Kind == Kind.Complex)
				{
					return null;
				}
				break;
			}

			return ((IBrowsable)m_Program).GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}

		public bool IsDeleted
		{
			get { return m_Program.IsDeleted; }
		}

		public bool IsLink
		{
			get { return false; }
		}

		public bool SupportsMultiRelationQuery
		{
			get { return false; }
		}

		// IStrongCommonObjectIdSupport
		string IStrongCommonObjectIdSupport.ResolverDlcId
		{
			get { return "Siemens.Welrator.FunctionCharts.Logic.DomainFactory"; }
		}

		object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
		{
			// A fixed leading byte is written before the program's id base is returned.
			writer.WriteByte(0x80);

			return m_Program.GetCommonObjectIdBase();
		}

		object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
		{
			// Only absolute ids are written; relative ids always throw.
			throw new NotSupportedException();
		}

		// WrappedBrowsableCollection.IMonitor
		event EventHandler<EventArgs> WrappedBrowsableCollection.IMonitor.ObjectMutatedEvent
		{
            add
            {
                if (EventHelper.AddListener(ref m_ObjectMutated, value))
				{
                    // The collection exists only while subscribed and is disposed in the remove
                    // accessor.
                    m_NestedPrograms = m_Program.CoreObject.GetLinkedObjects(ProgramData2.NestedPrograms, GetLinkedObjectsFlags.Default);
                    ((ICoreObjectCollectionEvents)m_NestedPrograms).CollectionChangedEvent += Program_EnvironmentChangedEvent;
                    m_Program.EnvironmentChangedEvent += Program_EnvironmentChangedEvent;
                }
			}
			remove
			{
                if (EventHelper.RemoveListener(ref m_ObjectMutated, value))
                {
					m_Program.EnvironmentChangedEvent -= Program_EnvironmentChangedEvent;
					((IDisposable)m_NestedPrograms).Dispose();
					m_NestedPrograms = null;
				}
			}
		}

		private static IBrowsable ConvertCoreToProgramBrowsable(IBrowsable coreBrowsable)
		{
			// Maps each core item to its Program and wraps it through Create, so each nested
			// program gets its own Normal or Complex kind.
			return Create(DomainFactory.Map<Program>(coreBrowsable, true));
		}

		private void Program_EnvironmentChangedEvent(object sender, EventArgs e)
		{
			// The notification is postponed through the program's monitor; the null check runs
			// when it fires, because listeners may have been removed in between.
			m_Program.Monitor.DelayImmediateEvent(delegate()
			{
				if (m_ObjectMutated != null)
				{
					m_ObjectMutated(this, EventArgs.Empty);
				}
			});
		}
	}
}
