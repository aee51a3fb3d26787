/*
 * Picks out the job rows of a sequence whose address passes the checks in AddressIsValid and
 * returns them as a list, or returns null for a null collection. Rows whose action is not a job
 * row are never returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
   public static class SequenceRowValidator
   {
      public static IEnumerable<ICoreObject> ValidateAddresses(ICoreObjectCollection coreObjectCollection)
      {
         if (coreObjectCollection == null)
            return null;

         return coreObjectCollection
            .Cast<ICoreObject>()
            .Select(row => row)
            .ToList()
            .Select(r => new
            {
               r,
               coreRow = r,
               row = r.GetAttributes<ISequenceRow>(),
               modAttr = r.GetAttributes<IImmediateModify>(),
               addrAttr = r.GetAttributes<IAddress>()
            })
            .Where(p => p.row.Action.IsJobRow())
            .ToList()
            .Where(jobRow => AddressIsValid(jobRow.addrAttr, jobRow.row, jobRow.coreRow))
            .Select(jobRow => jobRow.coreRow)
            .ToList();
      }

      /// <summary>
      /// Start and end rows pass without any check. Otherwise the address must be valid, and a row
      /// with no tag passes this step only in the Input area, so an Output row with an empty tag
      /// fails whatever its time. Rows at time zero or below then pass, while later rows also need
      /// AddressUserInput or Tag to exist.
      /// </summary>
      private static bool AddressIsValid(IAddress address, ISequenceRow row, ICoreObject coreRow)
      {

         var sequenceGridCoreRow = SequenceGridRow.GetBl(coreRow);

         if (sequenceGridCoreRow.IsEndRow || sequenceGridCoreRow.IsStartRow)
         {
            return true;
         }

         if (!address.AddressIsValid)
            return false;

         if (String.IsNullOrEmpty(address.Tag) && address.Area != Area.Input)
         {
            return false;
         }
       
         return row.Time <= 0 || (address.AddressUserInput.Exists() || address.Tag.Exists());

      }
   }
}
