/*
 * Stands in for the empty last row of the sequence grid and turns into a real row when something
 * needs one. The constructor exposes the modify flags and an editable, address-typed "Name"
 * property on the empty row through proxy adapters. Every public row member first calls
 * CreateRealRow while the row is still empty and then delegates to the real SequenceGridRow.
 * EnsureEmptyRowExists gives a new row a time one automatic increment after the latest valid time
 * and inserts it into the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
   [UsedImplicitly]
   public class SequenceGridRowProxy : SequenceRowProxy<SequenceGridRow>
   {
      /// <summary>
      /// Attributes whose adapters the empty row serves itself before any real row exists.
      /// </summary>
      private static readonly List<string> ProxiedAttributes = new List<string>
      {
         "ModifyEnabled",
         "ModifyWarning"
      };

      private readonly PropertyContainerComposition _PropertyContainer = new PropertyContainerComposition();

      public SequenceGridRowProxy(SequenceRows grid)
         : base(grid)
      {
         var proxies = ProxiedAttributes.Select(a => new EmptyRowPropertyAdapterProxy(a));

         var container = new PropertyContainer();
         foreach (var proxy in proxies)
            container.Add(proxy);

         // Special Handling for AddressEx

         var converter = Ioc.Resolve<TagTypeConverter>();
         // Edits to the empty row's name go through the tag type converter as an IAddress and
         // offer the tag service's autocomplete. Unlike the two other proxies, this one is
         // explicitly writable and bound to this row.
         var proxyAddress = new EmptyRowPropertyAdapterProxy("Name")
         {
            ReadOnly = false,
            Row = this,
            AutoComplete = Ioc.Resolve<Siemens.Welrator.PlcSim.VariableService.Tags.TagService>().AutoComplete,
            PropertyType = typeof(IAddress),
            TypeConverter = converter
         };
         container.Add(proxyAddress);

         _PropertyContainer.Add(container);
      }

      protected override PropertyContainerComposition PropertyContainer { get { return _PropertyContainer; } }

      protected override string GetRowObjectModelType()
      {
         // All emptyrows are based on SequenceRow. Only difference is that the GUI does not 
         // allow the user to add rows of other types (WAIT,DELAY, AWAIT)

         return SequenceRow.FullName;
      }

      protected override SequenceGridRow GetRowBl(ICoreObject co)
      {
         var coreRow = SequenceGridRow.GetBl(co);
         
         return coreRow;
      }

      protected override int EmptyRowState
      {
         get { return 999; }
      }


      /// <summary>
      /// Reading this property alone materializes the real row, so even a lookup on the empty row
      /// creates one.
      /// </summary>
      public ICoreObject CoreObject
      {
         get
         {
            if (IsEmptyRow) CreateRealRow();
            return RealRow.CoreObject;
         }
      }

      public bool IsEmpty()
      {
         if (IsEmptyRow) CreateRealRow();
         return RealRow.IsEmpty();
      }

      public bool IsStartRow
      {
         get
         {
            if (IsEmptyRow) CreateRealRow();
            return RealRow.IsStartRow;
         }
      }

      public bool IsEndRow
      {
         get
         {
            if (IsEmptyRow) CreateRealRow();
            return RealRow.IsEndRow;
         }
      }

      public ActionType RowType
      {
         get
         {
            if (IsEmptyRow) CreateRealRow();
            return RealRow.RowType;
         }
      }

      public void UpdateFinalTime(int time)
      {
         if (IsEmptyRow) CreateRealRow();
         RealRow.UpdateFinalTime(time);
      }

      public void FireObjectChanged()
      {
         if (IsEmptyRow) CreateRealRow();
         RealRow.FireObjectChangedGridEvent(false);
      }

      public void UpdateOverlap(TrackingCondition newStatus)
      {
         if (IsEmptyRow) CreateRealRow();
         RealRow.UpdateOverlap(newStatus);
      }

      private SequenceRows GridTable
      {
         get
         {
            return Grid as SequenceRows;
         }
      }

      #region Initialisation Methods

      public void RestrictSequenceInputsToPeriphals(IAddress addr)
      {
         if (IsEmptyRow) CreateRealRow();
         RealRow.RestrictSequenceInputsToPeriphals(addr);
      }

      #endregion

      /// <summary>
      /// Returns at once when the grid already ends with an empty row, so repeated calls never add
      /// a second one.
      /// </summary>
      protected override void EnsureEmptyRowExists()
      {
         if (GridTable.IsLastRowEmpty())
         {
            return;
         }
         CreateRealRow();
         var rowCoreObject = RealRow.CoreObject;
         var gridTableCoreObject = GridTable.CoreObject;
         var newSequenceRowAttributes = rowCoreObject.GetAttributes<ISequenceRow>();
        
          
         // Example: a latest valid time of 1000 and an increment of 500 ms give the new row a time
         // of 1500.
         var time = GridTable.ReadLatestValidTime();
         
         // If reading the increment throws, the exception is caught and ignored, and the new row
         // keeps the latest valid time unchanged.
         try
         {
            time = time + AutomaticTimeIncrement.GetBl(gridTableCoreObject).GetMilliseconds();
         }
         catch (Exception)
         {
         }
         // The time, its validity flag and the grid's final time change in one transaction, so
         // they are applied together.
         gridTableCoreObject.InTransaction(() =>
         {
            newSequenceRowAttributes.Time = time;
            newSequenceRowAttributes.TimeIsValid = true;
            GridTable.UpdateFinalTime(time);
          }  );
         // Inserting at Count - 1 places the new row before the grid's current last entry.
         GridTable.Insert(GridTable.Count - 1, rowCoreObject);
      }

      /// <summary>
      /// Returns this proxy when it already implements the requested type, otherwise asks the real
      /// row if one exists, and returns null when neither can supply the service. Unlike the other
      /// members, it never creates a real row.
      /// </summary>
      public override object GetService(Type serviceType) 
      {
         if (serviceType.IsInstanceOfType(this))
            return this;

         if (RealRow != null)
         {
            var service = RealRow.GetService(serviceType);
            if (service != null)
               return service;
         }

         return null;
      }
   }
}
