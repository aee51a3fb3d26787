/*
 * Keeps a table of block addresses for variable roots on the root chart: a 65536-entry byte array
 * where 1 marks a taken address, plus the lowest free address. InitBlockAddresses must create the
 * table first. SetBlockAddressAndChartAttributes then reserves an address and stores it in the
 * variable root's "DccBlockAddress" attribute, and FreeBlockAddress releases one. Each change is
 * made on the array read from the root chart, which is then assigned back to it.
 */
using System;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
   /// <summary>
   /// For finding a free block address.
   /// </summary>
   internal class BlockAddressHandler
   {
      private UChart m_RootChart;

      public BlockAddressHandler(IDomainObject chart)
      {
         // A null chart fails too, since the null-conditional gives null, which is not 6.
         if (chart?.GetObjectType().Id != 6) // Program
         {
            throw new ArgumentException("IDomainObject must be Program!");
         }

         UChart uChart = new UChart(chart);
         m_RootChart = uChart.URootChart;
      }

      public void FreeBlockAddress(IDomainObject variableRoot)
      {
         // Unlike GetBlockAddress, nothing checks that the attribute exists, so the variable root
         // must already hold an address.
         ushort id = System.Convert.ToUInt16(variableRoot.GetCustomAttributeSet(701).GetAttribute("DccBlockAddress"));

         byte[] blockAddressArray = m_RootChart.BlockAddressArray;

         System.Nullable<ushort> nextFree = m_RootChart.NextFreeBlockAddress;
        
         blockAddressArray[id] = 0;
         
         // Keeps the cached value at the lowest gap. With 5 cached, freeing 3 moves it to 3 and
         // freeing 7 leaves 5. With nothing cached, the table was full, so the freed address
         // becomes the next one.
         if (!nextFree.HasValue || id < nextFree.Value)
         {
            m_RootChart.NextFreeBlockAddress = id;
         }

         m_RootChart.BlockAddressArray = blockAddressArray;
      }

      public SinamicsResult SetBlockAddressAndChartAttributes(IDomainObject variableRoot)
      {
         if (!SetBlockAddress(variableRoot))
         {
            return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeBlockNumberInChart);
         }
         return SinamicsResult.Ok;
      }

      public ushort? GetBlockAddress(IDomainObject variableRoot)
      {
         if (variableRoot?.GetObjectType()
                .Id != 26) // VariableRoot
         {
            throw new ArgumentException("VariableRoot is required as IDomainObject!");
         }

         ICustomAttributeSet customAttributeSet = variableRoot.GetCustomAttributeSet(701);
         if (customAttributeSet != null)
         {
            object attribute = customAttributeSet.GetAttribute("DccBlockAddress");
            if (attribute != null)
            {
               return System.Convert.ToUInt16(attribute);
            }
         }
         return null;
      }

      /// <summary>
      /// Foresee blockaddress 0 for executing. Address 1 should be used by initial block set!
      /// </summary>
      public void InitBlockAddresses()
      {
         byte[] blockAddressArray = new byte[ushort.MaxValue + 1];
         blockAddressArray[0] = 1;

         m_RootChart.BlockAddressArray = blockAddressArray;
         m_RootChart.NextFreeBlockAddress = 1;
         m_RootChart.LastFreeBlockAddress = ushort.MaxValue;
      }

      /// <summary>
      /// First try to get the existing block address (which has to be free). Otherwise search from the beginning.
      /// </summary>
      private bool SetBlockAddress(IDomainObject variableRoot)
      {
         System.Nullable<ushort> nextFree = m_RootChart.NextFreeBlockAddress;
         System.Nullable<ushort> lastFree = default(System.Nullable<ushort>);
         if (!nextFree.HasValue)
         {
            return false;
         }

         System.Nullable<ushort> id = GetBlockAddress(variableRoot);
         // An address the variable root already holds is reused while it is still free; otherwise
         // the cached lowest free address is taken.
         if (!id.HasValue || !IsBlockAddressFree(id))
         {
            id = nextFree.Value;
         }

         byte[] blockAddressArray = m_RootChart.BlockAddressArray;
         blockAddressArray[id.Value] = 1;

         m_RootChart.BlockAddressArray = blockAddressArray;
         // Searching from the old cached address is enough because nothing below it is free: with
         // 0 and 1 taken and 2 cached, taking 2 yields 3. A null result marks the table full, so
         // the next call returns false.
         nextFree = FindNextFree(blockAddressArray, nextFree.Value);

         m_RootChart.NextFreeBlockAddress = nextFree;
         m_RootChart.LastFreeBlockAddress = lastFree;

         variableRoot.GetCustomAttributeSet(701).SetAttribute("DccBlockAddress", id.Value);
         return true;
      }

      private bool IsBlockAddressFree(System.Nullable<ushort> blockId)
      {
         return m_RootChart.BlockAddressArray[blockId.Value] != 1;
      }

      private static System.Nullable<ushort> FindNextFree(byte[] ids, ushort startIndex)
      {
         // An int counter can pass 65535 and end the loop instead of wrapping around.
         for (int i = startIndex; i <= ushort.MaxValue; i++)
         {
            if (ids[i] == 0)
            {
               return (ushort) i;
            }
         }
         return null;
      }
   }
}
