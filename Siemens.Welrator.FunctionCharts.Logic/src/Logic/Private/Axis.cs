/*
 * Implements the axis object of a trend view. It supplies a clipboard target and a property
 * container, and it gives a curve builder for children added through its Curves relation. Nested
 * attribute classes set each attribute's default, validate incoming values and map them to stored
 * core attributes. DependsOn lists the attributes whose effective values a validation reads. Kind
 * decides the other rules: on a digital axis, Mode and Unit must keep their no-value setting and
 * Minimum and Maximum reject changes as read-only. On an analog axis, Maximum is checked against
 * the effective Minimum, and Minimum against Mode.
 */
using System;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.BusinessLogic.CommonService.ClipboardHandling;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Exceptions;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class Axis : DomainObject
	{
		#region Construction and Destruction

		public Axis()
		{
		}

		#endregion

		public override object GetService( Type serviceType )
		{
			// A clipboard-target request gets a new TrendWatchClipboardTarget bound to the current
			// working context. Every other service type goes to the base implementation.
			if (serviceType == typeof( IClipboardTarget ))
			{
				return new TrendWatchClipboardTarget( WorkingContext );
			}
			return base.GetService( serviceType );
		}

		/// <summary>
		/// Deletion is allowed without any condition.
		/// </summary>
		public override bool IsDeleteEnabled()
		{
			return true;
		}

		public override DomainBuilder GetChildBuilder( ObjectParams objectParams )
		{
			switch (objectParams.TypeId)
			{
				// Only curve children get a dedicated builder, which attaches them through the
				// Curves relation. Any other type id goes to the base class.
				case DomainObjectIds.Curve.Type:
					return new Curve.Builder( objectParams, this, DomainObjectIds.Axis.Relations.Curves );

				default:
					return base.GetChildBuilder( objectParams );
			}
		}

		protected override IPropertyContainer CreatePropertyContainer()
		{
			return new PropertyContainerAxis( this );
		}

		// DomainObject.Builder is nested to enable use of type Axis within builder's members
		public sealed class Builder : DomainBuilder
		{
			public Builder( ObjectParams objectParams, DomainObject parent, int aggregationId )
				: base( objectParams, parent, aggregationId, AttributeMode.Init )
			{
			}

			public override IEsResult CreateDomainObject( CreateHookContext hookContext )
			{
				// The new, empty Axis is handed with the hook context to InitDomainObject, and its
				// result is returned unchanged.
				return InitDomainObject( new Axis(), hookContext );
			}
		}

		/// <summary>
		/// Reads the effective Kind from the context, so it depends on Kind being evaluated first;
		/// the attributes that call it list Kind in DependsOn.
		/// </summary>
		private static bool IsDigital( AttributeContext context )
		{
			return (AxisKind)context.GetEffectiveValue( DomainObjectIds.Axis.Attributes.Kind ) == AxisKind.Digital;
		}

		[Implements( DomainObjectIds.Axis.Attributes.Name )]
		private sealed class NameAttribute : NameAttributeBase
		{
			/// <summary>
			/// Name depends on Kind because the preset text differs between digital and analog
			/// axes.
			/// </summary>
			public override int[] DependsOn()
			{
				return new[] { DomainObjectIds.Axis.Attributes.Kind };
			}

			protected override string GetPreset( AttributeContext context )
			{
				// For example, a digital axis takes its preset from the "NameNewDigitalAxis"
				// resource, and any other kind from "NameNewAnalogAxis".
				string resourceTag = IsDigital( context ) ? "NameNewDigitalAxis" : "NameNewAnalogAxis";
				return SharedResources.GetString( resourceTag ).ToString();
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				// The name is stored in the generic core Name attribute through ICoreAttributes,
				// not in IAxisAttributes.
				return new CoreAttributeAccess( workingContext, typeof( ICoreAttributes ), "Name" );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Kind )]
		private sealed class KindAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get { return AxisKind.Analog; }
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				// Kind is accepted only in the range Analog..Digital. Unlike the other enum
				// attributes here, it uses InitValueInRange rather than SetValueInRange.
				return InitValueInRange( context, value, AxisKind.Analog, AxisKind.Digital );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				// Kind is persisted as the boolean "Digital": Digital writes true and Analog
				// writes false. Reading true gives Digital, and false gives Analog.
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Digital", v => ((AxisKind)v) == AxisKind.Digital, v => ((bool)v) ? AxisKind.Digital : AxisKind.Analog );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Position )]
		private sealed class PositionAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get { return AxisPosition.Left; }
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				return SetValueInRange( context, value, AxisPosition.Left, AxisPosition.Right );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				// The enum is stored as a byte and cast back to AxisPosition on read.
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Position", v => (byte)(AxisPosition)v, v => (AxisPosition)(byte)v );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Mode )]
		private sealed class ModeAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get { return AxisMode.Automatic; }
			}

			public override int[] DependsOn()
			{
				return new[] { DomainObjectIds.Axis.Attributes.Kind };
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				// On a digital axis, a value that the context reports as violating the no-value
				// setting Automatic is rejected with ElementHasNoValue before the range check
				// runs.
				if (IsDigital( context ) && context.ViolatesNoValue<AxisMode>( value, AxisMode.Automatic ))
				{
					return EsResult.ElementHasNoValue;
				}

				return SetValueInRange( context, value, AxisMode.Automatic, AxisMode.Logarithmic );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				// Same byte round trip as Position.
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Mode", v => (byte)(AxisMode)v, v => (AxisMode)(byte)v );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Minimum )]
		private sealed class MinimumAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				// Validation overrides this default for a null value: an analog axis gets +0.1 in
				// logarithmic mode and -100.0 otherwise.
				get { return 0.0; }
			}

			public override int[] DependsOn()
			{
				// Mode is needed because a logarithmic scale requires a positive minimum.
				return new[] { DomainObjectIds.Axis.Attributes.Kind, DomainObjectIds.Axis.Attributes.Mode };
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				if (IsDigital( context ))
				{
					// "Min"/"Max" are read-only for digital axes
					if (context.ViolatesReadOnly( value ))
					{
						return EsResult.ElementIsReadOnly;
					}
				}
				else
				{
					bool minIsPositive = (AxisMode)context.GetEffectiveValue( DomainObjectIds.Axis.Attributes.Mode ) == AxisMode.Logarithmic;

					// A null value gets a mode-dependent default here rather than DefaultValue.
					if (value == null)
					{
						// apply default
						value = minIsPositive ? +0.1 : -100.0;
					}
					else
					{
						double minimum = (double)value;
						// Example: in logarithmic mode, 0.0 or -5.0 returns AttributeOutOfRange
						// with the bounds ">0" and "#+INF", while 0.1 passes.
						if (minIsPositive && minimum <= 0.0)
						{
							return new EsResult( ResultCode.AttributeOutOfRange, ">0", "#+INF" );
						}
					}
				}

				// On a digital axis that is not rejected as read-only, the value reaches SetValue
				// without any default being substituted.
				return SetValue( context, value );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Min" );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Maximum )]
		private sealed class MaximumAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				// As with Minimum, a null value in validation gets 100.0 instead of this default.
				get { return 1.0; }
			}

			public override int[] DependsOn()
			{
				return new[] { DomainObjectIds.Axis.Attributes.Kind, DomainObjectIds.Axis.Attributes.Minimum };
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				if (IsDigital( context ))
				{
					// "Min"/"Max" are read-only for digital axes
					if (context.ViolatesReadOnly( value ))
					{
						return EsResult.ElementIsReadOnly;
					}
				}
				else
				{
					// In Adjust mode the incoming value is replaced by the stored one. Only its
					// relation to the current minimum is rechecked.
					if (context.Mode == AttributeMode.Adjust)
					{
						// minimum & maximum refreshed independent from each other
						value = DataAccess.ReadValue( context.Object );
					}
					else if (value == null)
					{
						// apply default
						value = 100.0;
					}

					// validate min<max
					double maximum = (double)value;
					// Example: with minimum -100.0, a maximum of 100.0 passes. A maximum of -100.0
					// fails with lower bound ">-100". The invariant culture keeps the decimal
					// point as '.', as in ">0.5".
					double minimum = (double)context.GetEffectiveValue( DomainObjectIds.Axis.Attributes.Minimum );
					if (maximum <= minimum)
					{
						return new EsResult( ResultCode.AttributeOutOfRange, ">" + minimum.ToString( CultureInfo.InvariantCulture ), "#+INF" );
					}

					// allow trivial result in adjust-mode
					if (context.Mode == AttributeMode.Adjust)
					{
						// In Adjust mode a valid stored maximum is confirmed without writing
						// anything.
						return EsResult.OK;
					}
				}

				return SetValue( context, value );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Max" );
			}
		}

		[Implements( DomainObjectIds.Axis.Attributes.Unit )]
		private sealed class UnitAttribute : DomainAttribute
		{
			public override object DefaultValue
			{
				get { return string.Empty; }
			}

			public override int[] DependsOn()
			{
				return new[] { DomainObjectIds.Axis.Attributes.Kind };
			}

			public override IEsResult ValidateValue( AttributeContext context, object value )
			{
				// On a digital axis, a unit the context reports as violating the empty-string
				// no-value setting is rejected.
				if (IsDigital( context ) && context.ViolatesNoValue<string>( value, string.Empty ))
				{
					return EsResult.ElementHasNoValue;
				}

				// The unit text is limited to 128 characters by SetStringValue.
				return SetStringValue( context, value, 128 );
			}

			public override AttributeDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreAttributeAccess( workingContext, typeof( IAxisAttributes ), "Unit" );
			}
		}

		[Implements( DomainObjectIds.Axis.Relations.Curves )]
		private sealed class CurvesRelation : DomainRelation
		{
			public override RelationDataAccess CreateDataAccess( IWorkingContext workingContext )
			{
				return new CoreRelationAccess( AxisData.Curves );
			}
		}
	}
}
