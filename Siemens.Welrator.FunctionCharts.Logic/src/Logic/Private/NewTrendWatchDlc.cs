/*
 * Handles the commands that add trend views, watch tables, axes and watch values to function chart
 * objects. IsResponsible claims the five command IDs, UpdateCommandUI enables four of them, and
 * GetDescription supplies their texts. ExecuteProtected routes by ID: new trend views and watch
 * tables go through CreateTrendWatch, axes go through CreateAxis, and watch values become either
 * watch table entries or curves. A curve is placed on an existing or new axis through
 * FindOrCreateAxis, and its color comes from s_DataColors based on how many analog curves the
 * trend view already has.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  ///   Implements commands for adding new trend views, watch tables, axes and watch values.
  /// </summary>
  internal sealed class NewTrendWatchDlc : FunctionChartsCommandTarget
  {
    public NewTrendWatchDlc()
    {}

    #region Overrides of CommandTargetBase

    /// <summary>
    /// Any command ID that is not handled below returns NotModified.
    /// </summary>
    protected override CommandResult ExecuteProtected
      ( ICommand command )
    {
      switch ( command.CommandID )
      {
        // Both creation commands share CreateTrendWatch and differ only in the domain object type
        // of the new child: 73 here and 71 for watch tables.
        case "FunctionCharts.AddTrendView":
          return CreateTrendWatch( command, 73 );

        case "FunctionCharts.AddWatchTable":
          return CreateTrendWatch( command, 71 );

        case "FunctionCharts.AddAnalogAxis":
        case "FunctionCharts.AddDigitalAxis":
          // Only the first command object is used as the parent, and the digital flag comes from
          // the command ID, so AddAnalogAxis yields an analog axis. A failed creation is converted
          // to its command result; on success the result is Modified and carries the new axis.
          ICreationResult axis = CreateAxis
            ( Tools.MapToDomainObject( command.CommandObjects[ 0 ] ), command.CommandID == "FunctionCharts.AddDigitalAxis" );
          if ( axis.IsOK == false )
          {
            return axis.ToCommandResult();
          }
          return new CommandResult( CommandReturnCodes.Modified, axis.Object );

        case "FunctionCharts.AddWatchValue":
          // The result stays NotModified unless at least one variable with a supported data type
          // is added. Nothing is done when the container cannot be mapped, when the Variables
          // argument is missing or not an IList of domain objects, or when the list is empty.
          CommandResult result = new CommandResult( CommandReturnCodes.NotModified );
          var watchValues      = command.Arguments["Variables"] as System.Collections.Generic.IList<IDomainObject>;
          var container        = Tools.MapToDomainObject( command.CommandObjects[ 0 ] );

          if ( container != null && watchValues != null && watchValues.Count > 0 )
          {
            // Add curve
            if ( container.IsTypeOf( 71 ) == false )
            {
              // Any container that is not of the watch table type 71 is treated as a curve target:
              // a trend view, an axis or a curve, as CreateCurve resolves them. Boolean variables
              // produce digital curves and all other supported types produce analog ones.
              // Unsupported variables are skipped silently, and the first failed creation ends the
              // command with its error.
              foreach ( var variable in watchValues )
              {
                IecDataType type = TrendWatchHelper.GetCurveDataType( variable, TrendWatchHelper.DropTargetElement.NoAxisElement );
                // IEC type must at least be Boolean or a number
                if ( type != IecDataType.NotSupportedType )
                {
                  ICreationResult curve = CreateCurve( container, variable, (Equals( type, IecDataType.Boolean )) );
                  if ( !curve.IsOK )
                  {
                    return curve.ToCommandResult();
                  }
                  result = new CommandResult( CommandReturnCodes.Modified );
                }
              }

              // The undo text is set whenever this branch runs, including when every variable was
              // skipped.
              SetWatchValueUndoText( command, "UndoTextAddWatchValueToTrendView", watchValues );
            }
            // Add watch table entry
            else
            {
              // Each supported variable becomes its own watch table entry. As in the curve branch,
              // unsupported variables are skipped and the first failure ends the command.
              foreach ( var variable in watchValues )
              {
                IecDataType dataType = TrendWatchHelper.GetWatchEntryDataType( variable );
                // IEC type must at least be Boolean or a number
                if ( dataType != IecDataType.NotSupportedType )
                {
                  ICreationResult entry = CreateWatchTableEntry( container, variable );
                  if ( !entry.IsOK )
                  {
                    return entry.ToCommandResult();
                  }
                  result = new CommandResult( CommandReturnCodes.Modified );
                }
              }

              SetWatchValueUndoText( command, "UndoTextAddWatchValueToWatchTable", watchValues );
            }
          }

          return result;
      }

      return new CommandResult( CommandReturnCodes.NotModified );
    }

    public override bool IsResponsible
      ( ICommand command )
    {
      switch ( command.CommandID )
      {
        case "FunctionCharts.AddTrendView":
        case "FunctionCharts.AddWatchTable":
          return true;

        case "FunctionCharts.AddAnalogAxis":
        case "FunctionCharts.AddDigitalAxis":
          return true;

        case "FunctionCharts.AddWatchValue":
          return true;
      }

      return false;
    }

    /// <summary>
    /// Every ID not listed here, including AddWatchValue, is reported as handled but disabled.
    /// </summary>
    public override bool UpdateCommandUI
      ( ICommand command, ICommandUIUpdate updateUi )
    {
      switch ( command.CommandID )
      {
        case "FunctionCharts.AddTrendView":
        case "FunctionCharts.AddWatchTable":
          updateUi.Enabled = true;
          return true;

        case "FunctionCharts.AddAnalogAxis":
        case "FunctionCharts.AddDigitalAxis":
          updateUi.Enabled = true;
          return true;

        default:
          updateUi.Enabled = false;
          return true;
      }
    }

    /// <summary>
    /// The four creation commands use one localized string, looked up by key against this type, for
    /// all three outputs. AddWatchValue defers to the base class, and unknown IDs set all three
    /// outputs to null.
    /// </summary>
    public override void GetDescription
      (
      ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText
      )
    {
      switch ( command.CommandID )
      {
        case "FunctionCharts.AddAnalogAxis":
          simpleDescription = new MultiLanguageString( "AddAnalogAxis", GetType() );
          detailedDescription = simpleDescription;
          tooltipText = simpleDescription;
          break;

        case "FunctionCharts.AddDigitalAxis":
          simpleDescription = new MultiLanguageString( "AddDigitalAxis", GetType() );
          detailedDescription = simpleDescription;
          tooltipText = simpleDescription;
          break;

        case "FunctionCharts.AddTrendView":
          simpleDescription = new MultiLanguageString( "AddNewTrendView", GetType() );
          detailedDescription = simpleDescription;
          tooltipText = simpleDescription;
          break;

        case "FunctionCharts.AddWatchTable":
          simpleDescription = new MultiLanguageString( "AddNewWatchTable", GetType() );
          detailedDescription = simpleDescription;
          tooltipText = simpleDescription;
          break;

        case "FunctionCharts.AddWatchValue":
          base.GetDescription( command, out simpleDescription, out detailedDescription, out tooltipText );
          break;

        default:
          simpleDescription = null;
          detailedDescription = null;
          tooltipText = null;
          break;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates the new object in two steps: first a resource for the folder given as the first
    /// command object, then a child of the requested type under that resource with the same folder
    /// parameters. A failed step returns its error at once. After success the object is selected in
    /// the project navigator and opened for editing, both through the command processor, and the
    /// result carries the new object.
    /// </summary>
    private CommandResult CreateTrendWatch
      ( ICommand command, int domainObjectType )
    {
      object folderParams = command.CommandObjects[ 0 ];

      // The resource must be created first below the common parent of both the resource and the trend view objects.
      // The trend view's parent is the folder parameter argument.
      var frame    = Tools.LoadFunctionChartsFrame( WorkingContext );
      ICreationResult resource = frame.CreateResource( folderParams, null, null );

      if ( resource.IsOK == false )
      {
        return resource.ToCommandResult();
      }

      var trendView = resource.Object.CreateChild
        ( new ObjectParams( domainObjectType ) { FolderParams = folderParams } );
      if ( trendView.IsOK == false )
      {
        return trendView.ToCommandResult();
      }
      var commandProcessor = Tools.LoadCommandProcessor( WorkingContext );

      // Select new trend view node in project navigation.
      var coreObject = trendView.Object.MapToCoreObject();
      // Two arguments are set: the browser to navigate and the root objects of the new object's
      // context.
      var gotoArgs = new NameObjectCollection( 2 );
      gotoArgs[ "GenericBrowser.ID" ] = "ProjectNavigator";
      gotoArgs[ "GenericBrowser.RootObjects" ] = coreObject.Context.RootObjects;
      var gotoNavigationCommand = commandProcessor.CreateCommand
        ( "Application.GotoNavigation", new[] { coreObject }, gotoArgs );
      commandProcessor.Execute( gotoNavigationCommand );

      // Edit trend view
      var editCommand = commandProcessor.CreateCommand( "Application.EditObject", new[] { coreObject } );
      // Use the working context of the original command.
      editCommand.WorkingContext = command.WorkingContext;
      commandProcessor.Execute( editCommand );

      return new CommandResult( CommandReturnCodes.Modified, trendView.Object );
    }

    /// <summary>
    /// Creates a type 72 child that references the variable. A null parent, as when the command
    /// object cannot be mapped, returns OperationNotSupported instead of calling CreateChild.
    /// </summary>
    private static ICreationResult CreateWatchTableEntry
      ( IDomainObject parent, IDomainObject variable )
    {
      if ( parent == null )
      {
        return new CreationResult( null, EsResult.OperationNotSupported );
      }

      return parent.CreateChild
        ( new ExpressionReferenceParams( 72 )
          {
            Expression = variable
          } );
    }

    /// <summary>
    /// Sets three attributes on the new type 74 child: the kind 74001 that FindOrCreateAxis filters
    /// on, attribute 13 that PropertyContainerAxis exposes as the unit, and 74002 that it exposes
    /// as the position. A digital axis gets an empty unit and the left position; an analog axis
    /// gets "%" and the right position.
    /// </summary>
    private static ICreationResult CreateAxis
      ( IDomainObject parent, bool isDigital )
    {
      if ( parent == null )
      {
        return new CreationResult( null, EsResult.OperationNotSupported );
      }

      return parent.CreateChild
        ( new ObjectParams( 74 )
          {
            [ 74001 ] = isDigital ? AxisKind.DigitalAxis : AxisKind.AnalogAxis,
            [ 13 ] = isDigital ? string.Empty : "%",
            [ 74002 ] = isDigital ? AxisPosition.AxisLeft : AxisPosition.AxisRight
          } );
    }

    /// <summary>
    /// Resolves the axis from the drop target. A type 74 object is the axis itself, a type 75 curve
    /// hands over its parent, and a type 73 trend view gets an axis from FindOrCreateAxis. Any
    /// other type, or a curve without a parent, returns OperationNotSupported. The curve is then
    /// created under the axis with a reference to the variable and its color stored in 75001 as an
    /// ARGB integer.
    /// </summary>
    private static ICreationResult CreateCurve
      ( IDomainObject parent, IDomainObject variable, bool isDigital )
    {
      IDomainObject axis = null;

      // create axis if necessary
      if ( parent.IsTypeOf( 74 ) )
      {
        axis = parent;
      }
      else if ( parent.IsTypeOf( 75 ) ) // Is parent a curve (dropped on axis header)?
      {
        axis = parent.GetParent();
      }
      else if ( parent.IsTypeOf( 73 ) )
      {
        ICreationResult createResult = FindOrCreateAxis( parent, variable, isDigital );
        if ( !createResult.IsOK ) return createResult;
        axis = createResult.Object;
      }

      if ( axis == null )
      {
        return new CreationResult( null, EsResult.OperationNotSupported );
      }

      return axis.CreateChild
        ( new ExpressionReferenceParams( 75 )
          {
            Expression = variable,
            [ 75001 ] = GetNewCurveColor( axis, isDigital).ToArgb()
          } );
    }

    /// <summary>
    /// Palette for new curves, indexed by GetNewCurveColor. Entry 0 is taken for every digital
    /// curve and is reached by analog curves only when the index wraps around.
    /// </summary>
    private static readonly System.Drawing.Color[] s_DataColors = {
      System.Drawing.Color.FromArgb(   0,   0,   0 ),
      System.Drawing.Color.FromArgb(   0,   0, 255 ),
      System.Drawing.Color.FromArgb(   0, 255,   0 ),
      System.Drawing.Color.FromArgb( 255,   0,   0 ),
      System.Drawing.Color.FromArgb( 255, 255,   0 ),
      System.Drawing.Color.FromArgb( 255,   0, 255 ),
      System.Drawing.Color.FromArgb(   0, 255, 255 ),
      System.Drawing.Color.FromArgb( 255, 128,   0 ),
      System.Drawing.Color.FromArgb( 255,  37,  87 ),
      System.Drawing.Color.FromArgb(  24, 126,  43 ),
      System.Drawing.Color.FromArgb(   0, 150, 228 ),
      System.Drawing.Color.FromArgb( 164,  82,   0 ),
      System.Drawing.Color.FromArgb( 243, 148, 148 ),
      System.Drawing.Color.FromArgb(   0, 186,  65 ),
      System.Drawing.Color.FromArgb( 128, 128, 255 ),
      System.Drawing.Color.FromArgb( 143, 115,  70 ),
      System.Drawing.Color.FromArgb(  66,  19, 105 ),
      System.Drawing.Color.FromArgb( 255, 192,   0 ),
      System.Drawing.Color.FromArgb(   0,  65, 100 ),
      System.Drawing.Color.FromArgb( 102, 102, 102 )
    };

    /// <summary>
    /// Returns the first axis of the matching kind that has no curve for this variable yet, so an
    /// axis chosen here does not get a second curve for the same variable. When no such axis
    /// exists, a new one is created. The using block disposes the linked-object collection before
    /// CreateAxis runs.
    /// </summary>
    private static ICreationResult FindOrCreateAxis( IDomainObject trendView, IDomainObject variable, bool isDigital)
    {
      Condition condition = new ValueCondition
        ( 74001, Comparison.Equal, isDigital ? AxisKind.DigitalAxis : AxisKind.AnalogAxis );
      using ( var axes = trendView.GetLinkedObjects( 73501, condition ) )
      {
        foreach ( var axis in axes )
        {
          if ( AxisContainsVariable( axis, variable ) == false )
          {
            return new CreationResult( axis, EsResult.OK );
          }
        }
      }

      return CreateAxis( trendView, isDigital );
    }

    /// <summary>
    /// Compares the variable with the object that each curve links through 70501. It returns true
    /// at the first match and false for an axis without curves.
    /// </summary>
    private static bool AxisContainsVariable( IDomainObject axis, IDomainObject variable )
    {
      using ( var curves = axis.GetLinkedObjects( 74501 ) )
      {
        foreach ( var curve in curves )
        {
          if ( variable.Equals( curve.GetLinkedObject( 70501 ) ) ) return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Counts the analog curves on all analog axes of the axis's parent trend view, before the new
    /// curve exists, and picks the entry after that count. For example, 0 existing curves give
    /// index (0 + 1) % 20 = 1, and 19 curves give 20 % 20 = 0, which wraps to the first entry.
    /// </summary>
    private static System.Drawing.Color GetNewCurveColor( IDomainObject axis, bool isDigital )
    {
      if ( isDigital )
      {
        // always use black for digital curves
        return s_DataColors[0];
      }

      int numberOfCurves = GetNumberOfCurves( axis.GetParent(), false );
      int index = (numberOfCurves + 1) % s_DataColors.Length;
      return s_DataColors[ index ];
    }

    /// <summary>
    /// Sums the curves linked through 74501 on every axis of the given kind that is linked to the
    /// trend view through 73501.
    /// </summary>
    private static int GetNumberOfCurves( IDomainObject trendView, bool isDigital )
    {
      int curveCount = 0;
      Condition condition = new ValueCondition
        ( 74001, Comparison.Equal, isDigital ? AxisKind.DigitalAxis : AxisKind.AnalogAxis );
      using ( var axes = trendView.GetLinkedObjects( 73501, condition ) )
      {
        foreach ( var axis in axes )
        {
          curveCount += axis.GetLinkedObjectCount( 74501 );
        }
      }

      return curveCount;
    }

    /// <summary>
    /// Builds the text from at most two variable names and needs a non-empty list, which the caller
    /// ensures. For example, A, B and C give "A, B, ..."; A and B give "A, B"; A alone gives "A".
    /// </summary>
    private static void SetWatchValueUndoText( ICommand command, string resourceId, System.Collections.Generic.IList<IDomainObject> variables )
    {
      string extension = variables[0].Name;
      if ( variables.Count > 1)
      {
        extension += ", " + variables[ 1 ].Name;
        if ( variables.Count > 2 )
        {
          extension += ", ...";
        }
      }

      // The joined names are passed to the resource string named by resourceId, and the result
      // becomes the command's undo text.
      var text = GridResource.GetString(resourceId, extension);
      SetUndoText( command, text );
    }

    #endregion
  }
}
