/*
 * Serves one grid row per block variable or assignment object, answering the grid's questions
 * about each column: whether it is supported, read-only or autofillable, what its state flags,
 * type, string value, image and tooltips are. Facts about the variable behind the row (object
 * type, IEC data type, section type) are read lazily and cached, with GetVariableObject resolving
 * assignment objects to their linked variable first. The row's policy decides which children
 * GetChildren builds: the plain context collection for BlockVariables, output-assignment rows plus
 * visible struct members for PolicyControlFlow and GridChildCollection, or interconnection rows
 * for InvisibleInterconnection. Live domain collections and property adapters are subscribed on
 * first use; their change events rebuild the child list or raise DoChange for dependent columns,
 * and Dispose removes every subscription before disposing the collections.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainValidation;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.Dcs.Common.Tracing;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Child rows are further instances of this class, created with this row as parent and with a
	/// child policy, so the same attribute logic runs at every level of the tree.
	/// </summary>
	internal class BlockVariableGridObject :
		DomainGridObjectBase
	{
		// Policies of the collections this row builds (as DomainGridCollection names them) and its own column ids.
		private const string BlockVariables = "BlockVariables";
		private const string PolicyControlFlow = "PolicyControlFlow";
		private const string GridChildCollection = "GridChildCollection";
		private const string InvisibleInterconnection = "InvisibleInterconnection";
		private const string InvisibleInterconnectionChildren = "InvisibleInterconnectionChildren";
		/// <summary>
		/// Column id that only this row type answers; its string value is a path computed in
		/// GetStringAttribute, and it is always read-only.
		/// </summary>
		private const string StructName = "FunctionCharts.StructName";
		/// <summary>
		/// Column id whose string value is the path of the connected source or target, as worked
		/// out in GetStringAttribute.
		/// </summary>
		private const string Interconnection = "FunctionCharts.Interconnection";

		/// <summary>
		/// Zero means not read yet; GetObjectTypeId fills it on first use.
		/// </summary>
		private int m_ObjectTypeId = 0;
		
		/// <summary>
		/// WELRATOR_ANY means "not read yet". If the variable cannot be found, or has no DataType,
		/// the value stays ANY and ReadDataType tries again on each call.
		/// </summary>
		private FunctionCharts.Logic.Interfaces.IecDataType m_IecDataType = Interfaces.IecDataType.WELRATOR_ANY;
		/// <summary>
		/// Undefined means not read yet; ReadSectionType keeps retrying while the variable or its
		/// SectionType attribute is missing.
		/// </summary>
		private SectionType m_SectionType = SectionType.Undefined;

		/// <summary>
		/// Cached by ParentStatementType; if the upward walk finds no match it stays null, and the
		/// walk runs again on the next access.
		/// </summary>
		private IDomainObject m_ParentStatementType = null;

		/// <summary>
		/// Adapters this row has subscribed to, kept so the Disable methods can detach the handlers
		/// from the same instance.
		/// </summary>
		private IPropertyAdapter m_NegationPropertyAdapter = null;
		private IPropertyAdapter m_ForTestPropertyAdapter = null;

		/// <summary>
		/// Live collections whose CollectionChangedEvent drives OnDynamicCollectionChangedEvent;
		/// both are unsubscribed and disposed in Dispose.
		/// </summary>
		private IDomainObjectCollection m_DynamicOutputAssignments = null;
		private IDomainObjectCollection m_DynamicStructElements = null;

		/// <summary>
		/// Reads the type id from the domain object once and caches it; if an object's type id were
		/// 0, it would be read again on every access.
		/// </summary>
		private int GetObjectTypeId
		{
			get
			{
				if( m_ObjectTypeId == 0 )
					m_ObjectTypeId = m_DomainObject.GetObjectType().Id;

				return( m_ObjectTypeId );
			}
		}

		private bool IsIOAssignmentType
		{
			get
			{
				// The first comparison goes through GetObjectTypeId, which fills m_ObjectTypeId,
				// so the next two comparisons can read the field directly. Putting a field
				// comparison first would compare against 0 on first use.
				if( GetObjectTypeId == FunctionCharts.Editor.Interfaces.FCObjectType.AssignOut ||
					m_ObjectTypeId == FunctionCharts.Editor.Interfaces.FCObjectType.AssignInInterconnection ||
					m_ObjectTypeId == FunctionCharts.Editor.Interfaces.FCObjectType.AssignExternal )
					return( true );

				return( false );
			}
		}

		private bool IsStructuredVariable
		{
			get
			{
				// The data type comes from the variable resolved by GetVariableObject, not from an
				// assignment object itself.
				ReadDataType();
				return TypeDef.IsStructured( m_IecDataType );
			}
		}

		private bool IsInputSection
		{
			get
			{
				ReadSectionType();
				return (m_SectionType==SectionType.Input);
			}
		}

		private bool IsInOutSection
		{
			get
			{
				ReadSectionType();
				return (m_SectionType==SectionType.InOut);
			}
		}

		private bool IsInputOrInOutSection
		{
			get
			{
				ReadSectionType();
				return
					((m_SectionType==SectionType.Input) ||
					(m_SectionType==SectionType.InOut));
			}
		}

		private bool IsOutputOrInOutSection
		{
			get
			{
				ReadSectionType();
				// OutputSync counts as an output here but is not covered by IsInputSection or
				// IsInOutSection.
				return
					((m_SectionType==SectionType.Output) ||
					(m_SectionType==SectionType.OutputSync)  ||
					(m_SectionType==SectionType.InOut) );
			}
		}

		/// <summary>
		/// Reads only while the cache still holds ANY; once a real type is stored it is not reread
		/// for the life of this row.
		/// </summary>
		private void ReadDataType()
		{
			if( m_IecDataType == Interfaces.IecDataType.WELRATOR_ANY )
			{
				IDomainObject o = GetVariableObject();
			
				if( o != null )
				{
					object oDataType = o.GetAttribute( DomainObjectIds.Common.Attributes.DataType );
					if( oDataType != null )
						m_IecDataType = (Interfaces.IecDataType) oDataType;
				}
			}
		}

		private void ReadSectionType()
		{
			// Same lazy pattern as ReadDataType: a missing variable or attribute leaves the value
			// Undefined, so the read is retried on the next call.
			if( m_SectionType == SectionType.Undefined )
			{
				IDomainObject o = GetVariableObject();

				if( o != null )
				{
					object oSection = o.GetAttribute( DomainObjectIds.Common.Attributes.SectionType );
					if( oSection != null )
						m_SectionType = (SectionType) oSection;
				}
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="blockVariable"></param>
		/// <param name="policy"></param>
		/// <param name="parent"></param>
		/// <param name="collection"></param>
		/// <param name="domainGridContext"></param>
		/// <param name="domainGridFactory"></param>
		public BlockVariableGridObject( IDomainObject blockVariable,
												string policy,
												IDomainGridObject parent,
												DomainGridCollectionBase collection,
												IDomainGridObjectCollectionContext domainGridContext,
												DomainGridFactoryBase domainGridFactory)
												: base(blockVariable, policy, parent, collection, domainGridContext, domainGridFactory)
		{
			// PropertyContainer is the domain object's own IPropertyContainer service; the
			// tooltip, state and read-only queries all read their adapters from it.
			if( m_DomainObject != null )
			{
				PropertyContainer = ((IServiceProvider)m_DomainObject).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
			}
		}

		/// <summary>
		/// Returns a requested service or null if not supported.
		/// </summary>
		/// <param name="serviceType">Type of service.</param>
		/// <returns>Service instance or null</returns>
		public override object GetService(Type serviceType)
		{
			// the domain context is used to guide the user to the correct editor if he double clicks on the interconnection
			if( serviceType == typeof(IDomainContext) )
			{
				// The context type depends on the object type: plain block variables get a
				// delete-blocking context, interconnection assignments get one from a floating
				// sink connector, and any other type gets a plain DomainContext.
				switch (m_DomainObject.GetObjectType().Id)
				{
					case FCObjectType.BlockVariable:
						return new DomainDeleteBlockingContext(m_DomainObject,
															m_DomainObject.GetRepresentative(),
															ViewName, // get the best applicable object viewer
															null).IfValid();

					case FCObjectType.AssignInInterconnection:
						// To open the interconnection, we have to create a floating connector for the target
						// since the interconnection does not have a reference to it.
						IDomainObject interconnection = this.m_DomainObject;
						return FloatingConnector.NewSinkConnector(interconnection).GetDomainContext();

					default:
						return new DomainContext(m_DomainObject,
												 m_DomainObject.GetRepresentative(),
												 ViewName, // get the best applicable object viewer
											     null).IfValid();
				} // switch
			}
			else
			{
				// Every other service type, including IPropertyContainer, is answered by the base
				// class.
				return base.GetService(serviceType);
			}
		} // GetService

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{	
			// Handlers on the adapters are detached first, then the child grid collection and both
			// live collections are released; base.Dispose sits in finally, so it runs even if one
			// of these steps throws.
			try
			{
				DisableOnNegationChanged();
				DisableOnForTestChanged();

				if( this.DomainGridCollection != null )
				{
					this.DomainGridCollection.Dispose();
					this.DomainGridCollection = null;
				}
				if ( m_DynamicOutputAssignments != null )
				{
					// The handler is removed before Dispose, so the collection can no longer call
					// back into this row while it is being torn down.
					m_DynamicOutputAssignments.CollectionChangedEvent -= new EventHandler<DomainObjectCollectionChangedEventArgs>( this.OnDynamicCollectionChangedEvent );
					m_DynamicOutputAssignments.Dispose();
					m_DynamicOutputAssignments = null;
				}
				if( m_DynamicStructElements != null )
				{
					m_DynamicStructElements.CollectionChangedEvent -= new EventHandler<DomainObjectCollectionChangedEventArgs>( this.OnDynamicCollectionChangedEvent );
					m_DynamicStructElements.Dispose();
					m_DynamicStructElements = null;
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
		}

		/// <summary>
		/// Returns the tootip for the attribute if the attribute won't be displayed since the content is
		/// too long.
		/// </summary>
		/// <param name="attributeId">The id of the attribute for which to supply a tooltip</param>
		/// <returns></returns>
		public override string GetTooltip(string attributeId)
		{ 
			// Ids not listed, and Value or Value1, which break out at once, return an empty
			// string.
			string sTooltip = String.Empty;

			switch( attributeId )
			{
				case FCAttributeType.Name:
				case FCAttributeType.CFStatement:
				case FCAttributeType.CFProgram:
				case FCAttributeType.CFVariableOperand:
				// Name-like columns share one tooltip: the struct path, then " - " and the
				// formatted Type, then " - " and the section text if it is not empty. For example,
				// path a.b, type INT and section IN give "a.b - INT - IN".
				case StructName:
				{
					if( PropertyContainer != null )
					{
						sTooltip = GetStringAttribute( StructName );

						// The Type part is appended whenever its adapter exists, even if the
						// converted text is empty, unlike the section part below.
						IPropertyAdapter paType = PropertyContainer[FCAttributeType.Type];

						if( paType != null )
						{
							sTooltip += " - ";
							sTooltip += paType.TypeConverter.ConvertToString( paType.PropertyValue );
						}

						IPropertyAdapter paSectionType = PropertyContainer[FCAttributeType.SectionType];

						if( paSectionType != null )
						{
							TypeConverter typeConverter = paSectionType.TypeConverter;

							string s = typeConverter.ConvertToString( paSectionType.PropertyValue );

							if( ( s != null) && ( s.Length>0 ))
							{
								sTooltip += " - ";
								sTooltip += s;
							}
						}
					}
				}
				break;

				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				break;

				case FCAttributeType.LogicalPath:
					// The block instance path column gets a fixed text from the grid resources.
					sTooltip = GridResource.GetString( "ToolTipBlockInstancePath" ).ToString();
					break;

			} // switch
			return( sTooltip );
		}

		/// <summary>
		/// For operand and statement columns this builds a multi-part text: Value1, the tag
		/// address, " - " plus the unit, and then the comment on a new line, before formatting. The
		/// other listed columns return a fixed help reference string, and unlisted ids return
		/// empty.
		/// </summary>
		public override string GetCascadedTooltip(string attributeId)
		{
			string sTooltip = String.Empty;

			switch( attributeId )
			{
				case FCAttributeType.CFStatement:
				case FCAttributeType.CFProgram:
				case FCAttributeType.CFVariableOperand:
				{
					if (PropertyContainer != null)
					{
						IPropertyAdapter pa = PropertyContainer[FunctionCharts.Logic.Interfaces.FCAttributeType.Value1];
						if (pa != null)
						{
							string s = pa.PropertyValue as string;
							if (s != null)
							{
								sTooltip = s;
							}
						}
						// The tag address part is appended even when Value1 is missing; it adds
						// nothing when no linked input value is found.
						sTooltip += GetTagAddressForTooltip();


						pa = PropertyContainer[FunctionCharts.Logic.Interfaces.FCAttributeType.Unit1];
						if (pa != null)
						{
							string s = pa.PropertyValue as string;
							if ((s != null) && (s.Length > 0))
							{
								sTooltip += " - ";
								sTooltip += s;
							}
						}

						pa = PropertyContainer[FunctionCharts.Logic.Interfaces.FCAttributeType.CommentInstanceOrType];
						if (pa != null)
						{
							string s = pa.PropertyValue as string;
							if ((s != null) && (s.Length > 0))
							{
								// The comment goes on its own line after a bare carriage return,
								// the same separator GetTagAddressForTooltip produces by turning
								// CRLF into CR.
								sTooltip += "\r";
								sTooltip += s;
							}
						}

						// Formatting is skipped when every part was empty, so an empty string is
						// returned unchanged.
						if (sTooltip.Length > 0)
						{
							sTooltip = EditorHelper.GetFormattedCascadedTooltip(sTooltip);
						}
					}
				}
				break;
                
				case FCAttributeType.Comment:
				case FCAttributeType.CommentInstanceOrType:
					sTooltip = "oh-hlp:CTCfcFCP/1004";
					break;

				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				case FCAttributeType.OfflineValue:
					sTooltip = "oh-hlp:CTCfcFCP/1005";
					break;

				case FCAttributeType.OnlineValue:
					sTooltip = "oh-hlp:CTCfcFCP/1005";
					break;

				case FCAttributeType.Invisible:
					sTooltip = "oh-hlp:CTCfcFCP/1008";
					break;

				case FCAttributeType.ForTest:
				case FCAttributeType.ForTest1:
					sTooltip = "oh-hlp:CTCfcFCP/1019";
					break;

				case FCAttributeType.Unit:
				case FCAttributeType.Unit1:
					sTooltip = "oh-hlp:CTCfcFCP/1021";
					break;              
			}
			return sTooltip;
		}

		/// <summary>
		/// Returns a bit mask of DomainObjectAttributeState flags; ids not listed in the switch get
		/// 0, meaning no flags.
		/// </summary>
		public override long GetAttributeState(string attributeId)
		{
			long state = 0;

			switch( attributeId )
			{
				case FCAttributeType.CFTask:
					state = DomainObjectAttributeState.CanShow |
							DomainObjectAttributeState.CanEdit;
					break;

				case FCAttributeType.CFStatement:
					state = DomainObjectAttributeState.CanShow |
							DomainObjectAttributeState.CanEdit |
							DomainObjectAttributeState.CanControlEditor;
					break;

				case FCAttributeType.LogicalPath:
					state = DomainObjectAttributeState.CanEdit |
							DomainObjectAttributeState.CanShowBold;
					break;

				// Starts as edit only. A true negation flag replaces that with bold only;
				// otherwise, a value converter with standard values replaces it with
				// control-editor only. Without a negation adapter, the state stays edit. The flags
				// replace one another and are never combined.
				case FCAttributeType.CFVariableOperand:
					{
						state = DomainObjectAttributeState.CanEdit;

						// The first call also subscribes OnNegationChanged, so this column is
						// redrawn whenever the negation flag changes.
						IPropertyAdapter pa = GetNegationPropertyAdapter();

						if( pa != null )
						{
							// true.Equals treats a null or non-bool value as false instead of
							// throwing.
							if (true.Equals(pa.PropertyValue))
							{
								// Show the Information that the State is negated
								state = DomainObjectAttributeState.CanShowBold;
							}
							else
							{
								IDomainObject varTable = DomainObjectTools.GetFirstLinkedObject(m_DomainObject,
																					FCRelationshipType.VariableTableVariableDynamic);

								ValueTypeConverter valueCon = new ValueTypeConverter(m_DomainObject);

								if (valueCon.GetStandardValuesSupported())
									state = DomainObjectAttributeState.CanControlEditor;
							}
						}
						break;
					}

				case FCAttributeType.Value1:
				case FCAttributeType.Value:
				case FCAttributeType.OnlineValue:
					// The state depends only on whether the value converter offers standard
					// values; see GetValueAttributeState.
					state = GetValueAttributeState( PropertyContainer[attributeId] );
					break;

				case FCAttributeType.OfflineValue:
				{
					// A missing or read-only adapter leaves show only; a writable one switches the
					// state to edit only, without the show flag.
					state = DomainObjectAttributeState.CanShow;

					IPropertyAdapter pa = PropertyContainer[attributeId];

					if( (pa != null) && !pa.ReadOnly )
						state = DomainObjectAttributeState.CanEdit;

					break;
				}

			} // switch

			return( state );
		}

		/// <summary>
		/// Returns ImageResource objects for the icon columns; deleted objects and every other id
		/// give null.
		/// </summary>
		public override object GetAttribute(string attributeId)
		{
			object oResult = null; 

			if( m_DomainObject.IsDeleted )
				return( oResult );

			string sImage;
			string sResourceFile;

			switch(attributeId)
			{
				// The default is the assign-in image from the grid resources. The object type is
				// checked before the section, so the section only matters for objects that are
				// none of the three assignment types.
				case "StatementIconRight":
				{
					sImage = "IconAssignIn";
					sResourceFile = ResourceManagerName.GridResource;

					if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignExternal )
					{
						sImage = "IconExternalVariable"; //$NON-NLS-1$
						// Only the external variable image comes from the shared resources file;
						// all other images stay in the grid resources.
						sResourceFile = ResourceManagerName.SharedResources;
					}
					else if (m_DomainObject.GetObjectType().Id == FCObjectType.AssignOut)
					{
						sImage = "IconAssignOut"; //$NON-NLS-1$
					}
					else if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignInInterconnection )
					{
						sImage = "IconAssignOut"; //$NON-NLS-1$
					}
					else if( IsOutputOrInOutSection )
					{
						// Output, OutputSync and InOut variables show the init-value image.
						sImage = "IconAssignInitValue"; //$NON-NLS-1$
					}

					// Now that we have got the image string, assign it to the attribute
					oResult = new ImageResource( Assembly.GetExecutingAssembly(), sResourceFile, sImage );
					break;
				}

				case "VariableOperandIcon":
					{
						IPropertyAdapter paNegation = GetNegationPropertyAdapter();

						// When negation is false or unavailable, no icon is returned (null).
						if ((paNegation != null) && true.Equals(paNegation.PropertyValue))
						{
							oResult = new ImageResource(Assembly.GetExecutingAssembly(), ResourceManagerName.GridResource, "IconAssignBoolNot"); //$NON-NLS-1$
						}
						break;
					}
				case "UnknownStatementIcon":
					oResult = new ImageResource( Assembly.GetExecutingAssembly(), ResourceManagerName.GridResource, "IconUnknownStatement"); //$NON-NLS-1$
					break;
			} // switch

			return( oResult );
		}

		/// <summary>
		/// Returns whether attribute is supported on this grid object. If attribute is not supported then
		/// it does not have to be included in the GetAttributeState method.
		/// </summary>
		/// <param name="attributeId">attribute id</param>
		/// <returns>true if supported or false otherwise</returns>
		public override bool IsAttributeSupported(string attributeId)
		{
			
			// Ids with the "Target." prefix are accepted before the switch; the ordinal match
			// means the prefix casing must be exact.
			if (attributeId.StartsWith("Target.", StringComparison.Ordinal))
			{
				return true;
			}

			switch( attributeId )
			{
				// The following attributes must always return true, since they need to show
				// at least the component tool tip or the information that a value is negated
				case FCAttributeType.CFVariableOperand:
				case FCAttributeType.CFStatement:
				case FCAttributeType.Invisible:
				case FCAttributeType.Name:
				case FCAttributeType.Type:
				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				case FCAttributeType.ValueInherited:
				case FCAttributeType.SectionType:
				case FCAttributeType.LogicalPath:
				case Interconnection:
				case StructName:
				case FCAttributeType.OfflineValue:
					return true;

				case FCAttributeType.Comment:
				case FCAttributeType.CommentInstanceOrType:
				case FCAttributeType.Unit:
				case FCAttributeType.Unit1:
					// These columns are hidden for connector box pins and supported for every
					// other type.
					return( DomainObjectTools.IsTypeOf( m_DomainObject, FCObjectType.ConnectorBoxPin ) ? false : true );
					
				case FCAttributeType.ForcingEnabled:
				case FCAttributeType.ForcingActive:
				case FCAttributeType.ForcingEnabled1:
				case FCAttributeType.ForcingActive1:
					// In the child collection, the forcing columns are hidden for output and
					// interconnection assignments; under any other policy, and for other types,
					// they are supported.
					if (m_Policy == "GridChildCollection")
					{
						if ((DomainObjectTools.IsTypeOf(m_DomainObject, FCObjectType.AssignOut)) ||
							(DomainObjectTools.IsTypeOf(m_DomainObject, FCObjectType.AssignInInterconnection)))
						{
							return(false);
						}
					}
					return (true);

				case FCAttributeType.ForceValue:
				{
					// The force value column is shown only while the matching forcing flag is
					// true; a missing adapter or a null value hides it.
					IPropertyAdapter paForcingEnabled = PropertyContainer[FCAttributeType.ForcingEnabled];

					if (paForcingEnabled != null)
					{
						object oValue = paForcingEnabled.PropertyValue;

						return (oValue != null && (bool) oValue);
					}

					return (false);
				}

				case FCAttributeType.ForceValue1:
				{
					// Same rule as ForceValue, using the second forcing flag.
					IPropertyAdapter paForcingEnabled = PropertyContainer[FCAttributeType.ForcingEnabled1];

					if (paForcingEnabled != null)
					{
						object oValue = paForcingEnabled.PropertyValue;

						return (oValue != null && (bool)oValue);
					}

					return (false);
				}

				case FCAttributeType.OnlineValue:
				{
					if (PropertyContainer != null)
					{
						// if the OnlineDebugging is deactivated in the editor, then the IPropertyAdapter won't be provided
						// in this case the OnlineValue column shall not be displayed
						IPropertyAdapter pa = PropertyContainer[attributeId];
						if (pa != null)
						{
							return true;
						}
					}

					return false;
				}

				case FCAttributeType.ForTest:
				{
					// ForTest is hidden for structured variables and for the three assignment
					// types; ForTest1 below applies the same type checks but not the structured
					// check.
					if (IsStructuredVariable )
						return( false );

					if (m_DomainObject.GetObjectType().Id ==FCObjectType.AssignOut)
						return(false );
					
					if (m_DomainObject.GetObjectType().Id == FCObjectType.AssignInInterconnection)
						return(false );

					if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignExternal )
						return( false );

					return( true );
				}
					
				case FCAttributeType.ForTest1:
				{
					if (m_DomainObject.GetObjectType().Id == FCObjectType.AssignOut)
						return(false );

					if (m_DomainObject.GetObjectType().Id == FCObjectType.AssignInInterconnection)
						return(false );

					if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignExternal )
						return( false );

					return( true );
				}

				default:
					break;
			} // switch

			return false;
		}

		/// <summary>
		/// To define if this grid established a Tree structure or simply list
		/// </summary>
		public override bool IsStructured
		{
			// Tree mode is reported exactly when this row is a root, that is, when IsRoot finds
			// children to show.
			get
			{
				return IsRoot;
			}
		}

		/// <summary>
		/// Similar to GetAttributeState, except that the condition are only evaluated if the attribute is in edit mode. Currently only combobox conditions are evaluated (i.e. GetControlEditor).
		/// Attributes that are not in edit mode are not checked for quick performance.
		/// </summary>
		/// <param name="attributeId">attribute id</param>
		/// <returns>list of values</returns>
		public override IList GetSupportedAttributeValues(string attributeId)
		{
			// Always an empty list; no column offers a value list from this row.
			return new string[0];
		}

		/// <summary>
		/// Gets the String attribute.
		/// </summary>
		/// <param name="attributeId">ID of Attribute</param>
		/// <returns></returns>
		public override string GetStringAttribute(string attributeId)
		{
			// Returns null for the listed property-backed ids, empty for the value ids and for ids
			// that just break, computed paths for StructName and Interconnection, and a marker
			// text for unknown ids.
			string sAttribute = String.Empty;

			switch( attributeId )
			{
				case FCAttributeType.Name:
				case FCAttributeType.Type:
				case FCAttributeType.Comment:
				case FCAttributeType.CommentInstanceOrType:
				case FCAttributeType.SectionType:
				case FCAttributeType.Family:
				case FCAttributeType.Unit:
				case FCAttributeType.Unit1:
				case FCAttributeType.OfflineValue:
				case FCAttributeType.ValueInherited:
				case FCAttributeType.Invisible:
				case FCAttributeType.ForTest:
				case FCAttributeType.ForTest1:
				case FCAttributeType.ForcingEnabled:
				case FCAttributeType.ForcingEnabled1:
				case FCAttributeType.ForcingActive:
				case FCAttributeType.ForcingActive1:
				case FCAttributeType.ForceValue:
				case FCAttributeType.ForceValue1:
				case FCAttributeType.CFStatement:
					{
						sAttribute = null;
						break;
					}

				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				case FCAttributeType.OnlineValue:
					{
						// Reading a value column is what subscribes the ForTest handler, so
						// ForTest changes refresh the value only after a value cell has been read
						// once.
						EnableOnForTestChanged();
						sAttribute = String.Empty;
						break;
					}

				case StructName:
					{
						// Interconnection child rows get no struct path; the result stays empty.
						if (m_Policy == InvisibleInterconnectionChildren)
						{
							break;
						}
						// Walks up until a ChainStep ancestor is found; if there is none, parent
						// ends as null and the path is built with a null second argument.
						IDomainObject parent = m_DomainObject.GetParent();
						while (parent != null)
						{
							if (parent.GetObjectType().Id == FCObjectType.ChainStep)
								break;

							parent = parent.GetParent();
						}
						
						sAttribute = PathHelper.GetPath(m_DomainObject, parent);
						break;
					}

				case Interconnection:
				{
					// Interconnection child rows first take their own path, then replace it with
					// the source's path reached through the variable table, but only if both links
					// exist.
					if (m_Policy == InvisibleInterconnectionChildren)
					{
						// interconnection "Actual:"
						sAttribute = PathHelper.GetPath(m_DomainObject);

						// interconnection "Simulated:"
						IDomainObject varTable = DomainObjectTools.GetFirstLinkedObject(m_DomainObject,
							FCRelationshipType.VariableTableVariableDynamic);
						if (varTable == null) break;
						IDomainObject conSrc = varTable.GetLinkedObject(FCRelationshipType.AssignInInterconnection);
						if (conSrc == null) break;
						sAttribute = PathHelper.GetPath(conSrc);
						break;
					}

					// A root variable does not show an interconnection
					if( IsRoot )
						break;

					// An input or InOut variable shows the path of its variable table's input
					// value. A hit ends the case; otherwise an InOut variable goes on to the
					// output check below.
					if( IsInputOrInOutSection )
					{
						IDomainObject varTable = DomainObjectTools.GetFirstLinkedObject(m_DomainObject,
							FCRelationshipType.VariableTableVariableDynamic);
						if (varTable != null)
						{
							IDomainObject target = varTable.GetLinkedObject(FCRelationshipType.InputVariableTableValue);
							if (target != null)
							{
								sAttribute = PathHelper.GetPath(target);
								break;
							}
						}
					}

					// Only the first output assignment is followed, so one path is shown even when
					// several assignments exist; a missing link at either step leaves the result
					// empty.
					if( IsOutputOrInOutSection )
					{
						// Here, this variable is an output or InOut Variable
						IDomainObject outputVariable = DomainObjectTools.GetFirstLinkedObject(m_DomainObject,
							FCRelationshipType.AssignedOutputConnector);
						if (outputVariable == null) break;

						IDomainObject GridObject = outputVariable.GetLinkedObject(FCRelationshipType.AssignInInterconnection);
						if (GridObject == null) break;

						sAttribute = PathHelper.GetPath(GridObject);
						break;
					}

					break;
				}

				case FCAttributeType.LogicalPath:
				{
					break;
				}

				case FCAttributeType.CFTask:

					break;

				case FCAttributeType.CFAdditionalTasks:

					break;

				case FCAttributeType.CFVariableOperand:
					break;

				default:

					// Unknown ids give a visible marker instead of an empty string; for example,
					// "Foo" yields "-->attribute 'Foo' unknown".
					sAttribute = "-->attribute '" + attributeId + "' unknown";
					break;

			} // switch

			return sAttribute;
		}

		/// <summary>
		/// Set a string attribute 
		/// </summary>
		/// <param name="attributeId">ID of attribute</param>
		/// <param name="value">new value</param>
		public override void SetAttribute(string attributeId, object value)
		{
			// Only the ForTest ids are acted on, and only by raising change notices for Value and
			// OnlineValue; the value argument is not stored. Events are suspended around the
			// notices and resumed after them.
			SuspendEvents();
			if( attributeId == FCAttributeType.ForTest ||
				attributeId == FCAttributeType.ForTest1 )
			{
				DoChange( FCAttributeType.Value );
				DoChange( FCAttributeType.OnlineValue );
			}
			ResumeEvents();
		}

		/// <summary>
		/// Gets child variables
		/// </summary>
		/// <param name="policy"></param>
		/// <param name="domainGridContext"></param>
		/// <returns></returns>
		public override IDomainGridObjectCollection GetChildren(string policy,
												IDomainGridObjectCollectionContext domainGridContext)
		{
			// The switch is on this row's own policy, set at construction.
			switch( m_Policy )
			{
				// Policy used if we show children of variables in the root collection of the editor (e.g. used for the block interface view)
				case BlockVariables:
				{
					if( !IsStructuredVariable )
					{
						// settings of non structured variables won't have child variables
						return( null );
					}
					else
					{
						// A non-empty earlier child collection is cleared and dropped before a new
						// one replaces it; an empty one is simply replaced.
						if( this.DomainGridCollection != null &&
							this.DomainGridCollection.Count > 0 )
						{
							this.DomainGridCollection.Clear();
							this.DomainGridCollection = null;
						}
						// This collection is given the domain object as its Context rather than a
						// prepared list of child rows.
						this.DomainGridCollection = new DomainGridCollection( m_ParentCollection.WorkingContext,
																																	 m_Policy, m_DomainGridContext, m_DomainGridFactory, null);
						this.DomainGridCollection.Context = m_DomainObject;
						return this.DomainGridCollection;
					}
				}
				// Policy used for child variables inside an block instance
				case PolicyControlFlow:
				case GridChildCollection:
				{
					// array list where we will add domain grid objects to
					ArrayList list = new ArrayList();

					// collection of output assignments
					if( m_DynamicOutputAssignments == null )
					{
						// Created once and kept live; later calls reuse it, and its change events
						// rebuild the child list.
						DomainCollectionParams collectionParams = new DomainCollectionParams( DomainCollectionKind.Valid );

						m_DynamicOutputAssignments = m_DomainObject.GetLinkedObjects( FCRelationshipType.AssignedOutputConnector,
																		 collectionParams);
						m_DynamicOutputAssignments.CollectionChangedEvent += OnDynamicCollectionChangedEvent;
					}
					// Output assignment rows come first in the list, followed by the struct member
					// rows.
					AddDynamicOutputAssignmentsToArray( list );

					// collection of visible structure elements
					if( IsStructuredVariable )
					{
						if( m_DynamicStructElements == null )
						{
							// A member counts as visible when it is not Invisible, or when its
							// VariableFlags include every ParameterNet bit.
							Condition visibilityCondition =
								new OrCondition(
								new ValueCondition( DomainObjectIds.Common.Attributes.Invisible, Comparison.Equal, false ),
								new ValueCondition( DomainObjectIds.Common.Attributes.VariableFlags, Comparison.All, FunctionCharts.Logic.Interfaces.VariableFlags.ParameterNet ) );

							m_DynamicStructElements = ConnectorHelper.GetEnabledMembers(m_DomainObject,
								DomainCollectionKind.Valid, visibilityCondition);
							m_DynamicStructElements.CollectionChangedEvent += OnDynamicCollectionChangedEvent;
						}
						AddDynamicStructElementsToArray( list );
					}

					if( this.DomainGridCollection != null &&
						this.DomainGridCollection.Count > 0 )
					{
						this.DomainGridCollection.Clear();
						this.DomainGridCollection = null;
					}
					// The child rows are wrapped under GridChildCollection whatever this row's own
					// policy is.
					this.DomainGridCollection = new DomainGridCollection( list, GridChildCollection,
																m_ParentCollection.WorkingContext, m_DomainGridContext, m_DomainGridFactory );
					return this.DomainGridCollection;
				}
				case InvisibleInterconnection:
				{
					// array list where we will add domain grid objects to
					ArrayList list = new ArrayList();

					// Reads m_DynamicOutputAssignments as built earlier, for example by IsRoot; if
					// it is still null, the list stays empty.
					AddHiddenChildsToArray(list);

					if (this.DomainGridCollection != null &&
						this.DomainGridCollection.Count > 0)
					{
						this.DomainGridCollection.Clear();
						this.DomainGridCollection = null;
					}
					this.DomainGridCollection = new DomainGridCollection(list, GridChildCollection,
						m_ParentCollection.WorkingContext, m_DomainGridContext, m_DomainGridFactory);
					return this.DomainGridCollection;
				}
				default:
					break;
			} // switch (m_Policy)

			return( null );
		} // GetChildren

		/// <summary>
		/// Checks whether the attribute is supported on this grid object and yet readonly.
		/// If the attribute is not supported then function returns false.
		/// </summary>
		/// <param name="attributeId">specified attribute id</param>
		/// <returns>true if readonly, false otherwise</returns>
		public override bool IsAttributeReadOnly(string attributeId)
		{
			// Computed columns are always read-only. LogicalPath and CFStatement follow their
			// adapter and count as read-only when there is no container or adapter. Every other id
			// is writable.
			switch( attributeId )
			{
				case FCAttributeType.CFAdditionalTasks:
				case FCAttributeType.CFTask:
				case Interconnection:
				case StructName:
				case FCAttributeType.Type:
				case FCAttributeType.SectionType:
				{
					return true;
				}
				case FCAttributeType.LogicalPath:
				case FCAttributeType.CFStatement:
				{
						if (PropertyContainer != null)
						{
							IPropertyAdapter pa = PropertyContainer[attributeId];
							if (pa != null)
							{
								return (pa.ReadOnly);
							}
						}
						break;
				}
				
				default :
				{
					return false;
				}

			} // switch

			return true;
		} // IsAttributeReadOnly


		/// <summary>
		/// Checks whether the variable is shown as a root node
		/// </summary>
		public override bool IsRoot
		{
			get
			{
				// In the block interface view, only structured variables that are not assignment
				// objects are roots.
				if (m_Policy == BlockVariables)
				{
					if (IsIOAssignmentType)
						return false;

					if (IsStructuredVariable)
						return true;

					return false;
				}
				else
				{
					// Assignment objects are never roots; visible struct members make any other
					// row a root.
					if (IsIOAssignmentType)
						return false;

					// If we have visible structure elements, we have to be a root node
					if (HasVisibleStructElements())
						return true;

					// An input variable without visible struct members has no children.
					if (IsInputSection)
						return false;

					// Built and subscribed lazily in the same way as in GetChildren, so whichever
					// of the two runs first creates the collection.
					if( m_DynamicOutputAssignments == null )
					{
						DomainCollectionParams collectionParams = new DomainCollectionParams( DomainCollectionKind.Valid );

						m_DynamicOutputAssignments = m_DomainObject.GetLinkedObjects( FCRelationshipType.AssignedOutputConnector,
																				collectionParams);

						if (m_DynamicOutputAssignments != null)
							m_DynamicOutputAssignments.CollectionChangedEvent += OnDynamicCollectionChangedEvent;
					}
					if( m_DynamicOutputAssignments == null || m_DynamicOutputAssignments.Count == 0 )
						return false;

					// Under the InvisibleInterconnection policy, at least two output assignments
					// are needed for a root; under the other policies one is enough.
					if (m_Policy == InvisibleInterconnection)
					{
						if( m_DynamicOutputAssignments.Count <= 1 )
							return false;
					}

					// An InOut variable with assignments is a root only if it also has at least
					// one variable table link.
					if (IsInOutSection)
					{
						// Collection of visible input variable connections
						if( DomainObjectTools.GetLinkedObjectCount( m_DomainObject, FCRelationshipType.VariableTableVariableDynamic, null ) > 0)
							return true;
						else
							return false;
					}

					return true;
				}
			}
		}

		/// <summary>
		/// Sets the string attribute.
		/// </summary>
		/// <param name="attributeId">ID of Attribute</param>
		/// <param name="value">value of Attribute</param>
		public override void SetStringAttribute(string attributeId, String value)
		{
			SuspendEvents();
			switch( attributeId )
			{
				// The operand text is written into the Value property, not into CFVariableOperand
				// itself; IsAttributeReadOnly takes its default branch for this id and returns
				// false.
				case FCAttributeType.CFVariableOperand:
					if( !IsAttributeReadOnly( attributeId ) )
					{
						if( PropertyContainer != null )
						{
							IPropertyAdapter property = PropertyContainer[FCAttributeType.Value];
							if (property != null)
							{
								property.PropertyValue = value;
							}
						}
						DoChange( attributeId );
					}
					break;

				case FCAttributeType.ForTest:
				case FCAttributeType.ForTest1:
				{
					DoChange(FCAttributeType.Value);
					DoChange(FCAttributeType.OnlineValue);
				}
				break;
			}
			ResumeEvents();
		}

		/// <summary>
		/// returns the type of attribute
		/// </summary>
		/// <param name="attributeId"></param>
		/// <returns></returns>
		public override Type GetAttributeType( string attributeId )
		{
			// sType and bType only supply typeof(string) and typeof(bool); unknown ids return
			// null.
			string sType = String.Empty;
			bool bType = false;

			switch(attributeId)
			{
				case FCAttributeType.Name:
				{
					// Name reports the runtime type of the current name value.
					return( m_DomainObject.Name.GetType() ); 
				}
				case FCAttributeType.Type:
				case FCAttributeType.Comment:
				case FCAttributeType.CommentInstanceOrType:
				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				case FCAttributeType.OnlineValue:
				case FCAttributeType.OfflineValue:
				case FCAttributeType.SectionType:
				case FCAttributeType.Family:
				case FCAttributeType.ForceValue:
				case FCAttributeType.ForceValue1:
					return( sType.GetType() ); 

				case FCAttributeType.Invisible:
				case FCAttributeType.ForTest:
				case FCAttributeType.ForTest1:
				case FCAttributeType.ValueInherited:
				case FCAttributeType.ForcingEnabled:
				case FCAttributeType.ForcingEnabled1:
				case FCAttributeType.ForcingActive:
				case FCAttributeType.ForcingActive1:
					return( bType.GetType() ); 
				case Interconnection:
				case StructName:
				case FCAttributeType.CFStatement:
				case FCAttributeType.CFTask:
					return( sType.GetType() ); 
				default:

					break;
			} // switch

			return( null );
		} // GetAttributeType

		public override bool IsAutofillSupported( string attributeId )
		{
			// Same "Target." prefix rule as in IsAttributeSupported; the listed editable columns
			// also accept autofill.
			if (attributeId.StartsWith("Target.", StringComparison.Ordinal))
			{
				return true;
			}

			switch (attributeId)
			{
				case FCAttributeType.Comment:
				case FCAttributeType.CommentInstanceOrType:
				case FCAttributeType.Value:
				case FCAttributeType.Value1:
				case FCAttributeType.ValueInherited:
				case FCAttributeType.Unit:
				case FCAttributeType.Unit1:
				case FCAttributeType.OnlineValue:
				case FCAttributeType.OfflineValue:
				case FCAttributeType.ForTest:
				case FCAttributeType.ForTest1:
				case FCAttributeType.Invisible:
				case FCAttributeType.ForcingEnabled:
				case FCAttributeType.ForcingEnabled1:
				case FCAttributeType.ForcingActive:
				case FCAttributeType.ForcingActive1:
				case FCAttributeType.ForceValue:
				case FCAttributeType.ForceValue1:
				case FCAttributeType.CFVariableOperand:
					return true;
			}
			return false;
		} // IsAutofillsupported

		#region private functions

		/// <summary>
		/// Gives control-editor when the variable's value converter offers a list of standard
		/// values, and plain edit otherwise; the two flags are never combined.
		/// </summary>
		private long GetValueAttributeState(IPropertyAdapter paValue)
		{
			long state;

			ValueTypeConverter valueCon = new ValueTypeConverter(m_DomainObject);

			if( valueCon.GetStandardValuesSupported() )
				state = DomainObjectAttributeState.CanControlEditor;
			else
				state = DomainObjectAttributeState.CanEdit;

			return( state );
		}




		/// <summary>
		/// Fills the given list with dynamic output assignment objects if present
		/// </summary>
		/// <param name="list"></param>
		private void AddDynamicOutputAssignmentsToArray( ArrayList list )
		{
			// Adds one child row per non-null output assignment, each with the GridChildCollection
			// policy and this row as parent.
			if( m_DynamicOutputAssignments == null )
				return;

			foreach( IDomainObject varOutput in m_DynamicOutputAssignments )
			{
				if( varOutput == null) continue;
					
				BlockVariableGridObject grid = new BlockVariableGridObject( varOutput, GridChildCollection, this, m_ParentCollection, m_DomainGridContext, m_DomainGridFactory );
				list.Add( grid );
			}
		}

		/// <summary>
		/// For each output assignment, adds a row for the interconnection it links to, with the
		/// InvisibleInterconnectionChildren policy; assignments without that link are skipped.
		/// </summary>
		private void AddHiddenChildsToArray( ArrayList list )
		{
			if( m_DynamicOutputAssignments == null )
				return;

			foreach( IDomainObject varOutput in m_DynamicOutputAssignments )
			{
				if (varOutput == null) continue;

					IDomainObject io = varOutput.GetLinkedObject(FCRelationshipType.AssignInInterconnection);
					
					if (io != null)
					{
						BlockVariableGridObject grid = new BlockVariableGridObject(io,
							InvisibleInterconnectionChildren, this, m_ParentCollection, DomainGridContext, DomainGridFactory);
						list.Add(grid);
					}
			}
		}
		

		/// <summary>
		/// Fills the given list with the visible structure elements if present
		/// </summary>
		/// <param name="list"></param>
		private void AddDynamicStructElementsToArray( ArrayList list )
		{
			if( m_DynamicStructElements == null ) return;

			// Walks the live collection by index. An invisible member is still listed if it has
			// visible members further down.
			for( int i = 0; i < m_DynamicStructElements.Count; i++ )
			{
				IDomainObject element = m_DynamicStructElements[i];

				// Variable visible or not visible but having visible structure elements
				if( (bool) element.GetAttribute(DomainObjectIds.Common.Attributes.Invisible) == false || HasVisibleStructElements( element ) )
				{
					BlockVariableGridObject grid = new BlockVariableGridObject( element, GridChildCollection, this,
																		 m_ParentCollection, DomainGridContext, this.DomainGridFactory );
					list.Add( grid );
				}
			}
		}

		/// <summary>
		/// Checks if this variable possesses visible struct elements
		/// </summary>
		private bool HasVisibleStructElements()
		{
			// Non-structured types return false without loading any member collection.
			ReadDataType();

			if (!TypeDef.IsStructured(m_IecDataType))
				return false;

			return HasVisibleStructElements(m_DomainObject);
		}

		/// <summary>
		/// Checks if the given structure variable has visible struct elements
		/// </summary>
		/// <param name="structVariable"></param>
		/// <returns></returns>
		private bool HasVisibleStructElements(IDomainObject structVariable)
		{
			// Scans all enabled members; the collection is disposed when the method returns.
			// Recursion enters only structured members and stops at the first visible one found,
			// at any depth.
			using (IDomainObjectCollection members = ConnectorHelper.GetEnabledMembers(structVariable, DomainCollectionKind.All))
			{
				if (members != null)
				{
					foreach (IDomainObject v in members)
					{
						if ((bool) v.GetAttribute(DomainObjectIds.Common.Attributes.Invisible) == false)
						{
							return true;
						}

						if (TypeDef.IsStructured((Interfaces.IecDataType) v.GetAttribute(DomainObjectIds.Common.Attributes.DataType)) && HasVisibleStructElements(v))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private void OnDynamicCollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
		{
			// With no child collection yet, a change without hints, or one whose first hint is
			// Added, creates an empty collection with the domain object as context; any other
			// change only refreshes this row's data and returns.
			if( DomainGridCollection == null)
			{
				if( e.HasHints == false || e.Hints[0].Reason == DomainObjectCollectionEventReason.Added )
				{
					DomainGridCollection = new DomainGridCollection( m_ParentCollection.WorkingContext,
																	m_Policy, m_DomainGridContext, m_DomainGridFactory, null);
					DomainGridCollection.Context = m_DomainObject;
				}
				else
				{
					DoRefreshData();

					return;
				}
			}

			// The item list is refilled from both live collections, then one added event with
			// index -1 is raised so listeners reload the children.
			DomainGridCollection.Clear();
			AddDynamicOutputAssignmentsToArray( DomainGridCollection.ItemList );
			AddDynamicStructElementsToArray( DomainGridCollection.ItemList );
			DomainGridCollection.ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));

			// When at most one output assignment remains, the parent collection is notified too,
			// for additions or for changes that leave none, since that count feeds IsRoot.
			if(m_DynamicOutputAssignments.Count <= 1)
			{
				if( e.HasHints == false || e.Hints[0].Reason == DomainObjectCollectionEventReason.Added
					|| ((e.Hints[0].Reason == DomainObjectCollectionEventReason.Changed) && m_DynamicOutputAssignments.Count == 0) )
				{
					ParentCollection.ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));
				}
			}
		}

		private void OnNegationChanged( object sender, PropertyAdapterUpdateEventArgs e )
		{
			// Redraws the operand column, whose state and icon depend on the negation flag.
			DoChange( FCAttributeType.CFVariableOperand );
		}

		private void OnForTestChanged( object sender, PropertyAdapterUpdateEventArgs e )
		{
			// Under control flow, the handler watches ForTest1 and refreshes the online value and
			// statement columns; under other policies it watches ForTest and refreshes Value,
			// matching the choice in EnableOnForTestChanged.
			if (Policy == PolicyControlFlow)
			{
				DoChange(FCAttributeType.OnlineValue);

				DoChange(FCAttributeType.CFStatement);
			}
			else
			{
				DoChange(FCAttributeType.Value);
			}
		}
		
		/// <summary>
		/// Returns the variable that corresponds with this graphical field.
		/// </summary>
		/// <returns>IDomainObject instance of variable</returns>
		private IDomainObject GetVariableObject()
		{
			// Block, BlockVariable and TabView objects are their own variable. The three
			// assignment types point to theirs through InputVariableTableValue, which may give
			// null. Any other type is used as it is.
			if( m_DomainObject.GetObjectType().Id == FCObjectType.Block ||
				m_DomainObject.GetObjectType().Id == FCObjectType.BlockVariable ||
				m_DomainObject.GetObjectType().Id == FCObjectType.TabView )
			{
				return m_DomainObject;
			}
			else if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignOut )
			{
				return m_DomainObject.GetLinkedObject( FCRelationshipType.InputVariableTableValue );
			}
			else if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignInInterconnection )
			{
				return m_DomainObject.GetLinkedObject(FCRelationshipType.InputVariableTableValue);
			}
			else if( m_DomainObject.GetObjectType().Id == FCObjectType.AssignExternal )
			{
				return m_DomainObject.GetLinkedObject(FCRelationshipType.InputVariableTableValue);
			}
			
			return m_DomainObject;
		}

		private IDomainObject ParentStatementType
		{
			get
			{
				// Walks up from this object: a ChainStep yields its statement, and a variable root
				// yields its block instance; the first match ends the walk.
				if( m_ParentStatementType == null )
				{
					IDomainObject ChainingStep = m_DomainObject;

					// get StatementType as parent to this variable
					while( ChainingStep != null )
					{
						if( ChainingStep.GetObjectType().Id == FCObjectType.ChainStep )
						{
							m_ParentStatementType = ChainingStep.GetLinkedObject( FCRelationshipType.StatementOfStep );
							break;
						}
						else if( ChainingStep.GetObjectType().Id == DomainObjectIds.VariableRoot.Type )
						{
							m_ParentStatementType = ChainingStep.GetLinkedObject( FCRelationshipType.InstanceOfBlock );
							break;
						}

						ChainingStep = ChainingStep.GetParent();
					}
				}

				return m_ParentStatementType;
			}
		}

		private IPropertyAdapter GetNegationPropertyAdapter()
		{
			if (m_NegationPropertyAdapter == null)
			{
				// The null-conditional index gives null when there is no container. Null is not
				// cached, so later calls try again; a found adapter is subscribed only once.
				m_NegationPropertyAdapter = PropertyContainer?[FCAttributeType.Negation];
				if (m_NegationPropertyAdapter != null)
				{
					m_NegationPropertyAdapter.PropertyChanged += OnNegationChanged;
				}
			}

			return m_NegationPropertyAdapter;
		}

		private void DisableOnNegationChanged()
		{
			if (m_NegationPropertyAdapter != null)
			{
				m_NegationPropertyAdapter.PropertyChanged -= OnNegationChanged;
				m_NegationPropertyAdapter = null;
			}
		}

		private void EnableOnForTestChanged()
		{
			// Subscribes at most once per row; control flow uses ForTest1 and other policies use
			// ForTest, so the handler matches the columns those policies display.
			if( m_ForTestPropertyAdapter == null && PropertyContainer!= null)
			{
				if (Policy == PolicyControlFlow)
				{
					m_ForTestPropertyAdapter = PropertyContainer[FCAttributeType.ForTest1];		
				}
				else
				{
					m_ForTestPropertyAdapter = PropertyContainer[FCAttributeType.ForTest];
				}

				if( m_ForTestPropertyAdapter != null )
				{
					m_ForTestPropertyAdapter.PropertyChanged += OnForTestChanged;
				}
			}
		}

		private void DisableOnForTestChanged()
		{
			if( m_ForTestPropertyAdapter != null )
			{
				m_ForTestPropertyAdapter.PropertyChanged -= OnForTestChanged;
				m_ForTestPropertyAdapter = null;
			}
		}

		/// <summary>
		/// Finds the linked input value: through the variable table for input and InOut variables,
		/// or through its own link for an interconnection assignment. It appends the Address plus
		/// two spaces, and when no variable table was used, also the Type and " - " plus the
		/// comment. For example, address A, type BOOL and comment c give "A  BOOL  -  c".
		/// </summary>
		private string GetTagAddressForTooltip()
		{
			string sInterconnection = string.Empty;
			IDomainObject inputVariableTableValue = null;
			IDomainObject varTable = null;

			if (IsInputOrInOutSection)
			{
				varTable = DomainObjectTools.GetFirstLinkedObject(m_DomainObject, FCRelationshipType.VariableTableVariableDynamic);
				inputVariableTableValue = DomainObjectTools.GetFirstLinkedObject(varTable, FCRelationshipType.InputVariableTableValue);
			}
			else if (m_DomainObject.GetObjectType().IsTypeOf(FCObjectType.AssignInInterconnection))
			{
				inputVariableTableValue = DomainObjectTools.GetFirstLinkedObject(m_DomainObject, FCRelationshipType.AssignInInterconnection);
			}

			if (inputVariableTableValue != null)
			{
				IPropertyContainer pc = ((IServiceProvider)inputVariableTableValue).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
				IPropertyAdapter pa = pc[FCAttributeType.Address];

				if (pa != null)
				{
					sInterconnection = sInterconnection + pa.TypeConverter.ConvertToString(pa.PropertyValue) + "  ";
				}

				// Type and comment are added only when no variable table was found, as in the
				// interconnection branch.
				if (varTable == null)
				{
					pa = pc[FCAttributeType.Type];
					if (pa != null)
					{
						sInterconnection += pa.TypeConverter.ConvertToString(pa.PropertyValue);
					}

					pa = pc[FCAttributeType.Comment];
					if (pa != null)
					{
						string sComment = pa.TypeConverter.ConvertToString(pa.PropertyValue);

						if (sComment != null && sComment.Length > 0)
						{
							// CRLF becomes CR, so the comment uses the same bare CR line breaks
							// that GetCascadedTooltip adds.
							sComment = sComment.Replace("\r\n", "\r");
							sInterconnection = sInterconnection + "  -  " + sComment;
						}
					}
				}
			}

			return sInterconnection;
		}

		#endregion

	} // BlockVariableGridObject
} // Namespace
