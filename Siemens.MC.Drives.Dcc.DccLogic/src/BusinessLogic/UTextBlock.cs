/*
 * Reads the display attributes of a text block domain object and gives each text block a numeric
 * Id stored in a custom attribute. OnCreate assigns that Id. GetNextIdValue collects all text
 * blocks of the root chart, leaves out this one and picks the smallest Id not yet in use. OnCreate
 * then writes the Id while holding a hook semaphore token.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Drawing;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
	/// <summary>
    /// Wraps the datamodel object <see cref="IDomainObject"/> represented a TextBlock.
    /// </summary>
	internal struct UTextBlock
	{
        private readonly IDomainObject m_IDomainObj;

        #region Text block properties

        internal string Font =>
           Convert.ToString(m_IDomainObj.GetAttribute(35001));

        internal int FontSize =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35002));

        internal int TextColor =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35003));

        internal int BackColor =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35004));

        internal int LineColor =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35005));

        internal int LineWidth =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35006));

        /// <summary>
        /// This cast and the ones for Location and Size unbox the stored value and throw on null or
        /// on another boxed type, while the Convert calls above turn a null attribute into a
        /// default value.
        /// </summary>
        internal StringAlignment Alignment =>
           (StringAlignment)m_IDomainObj.GetAttribute(35007);

        internal bool AutoWrap =>
           Convert.ToBoolean(m_IDomainObj.GetAttribute(35008));

        internal bool Background =>
           Convert.ToBoolean(m_IDomainObj.GetAttribute(35009));

        internal Point Location =>
           (Point)m_IDomainObj.GetAttribute(18);

        internal Size Size =>
           (Size)m_IDomainObj.GetAttribute(19);

        internal string Wallpaper =>
           Convert.ToString(m_IDomainObj.GetAttribute(35010));

        internal int WallpaperGamma =>
           Convert.ToInt32(m_IDomainObj.GetAttribute(35011));

        internal string Text =>
           Convert.ToString(m_IDomainObj.GetAttribute(2));

        internal ushort Id
        {
           get
           {
              return Convert.ToUInt16
                 (m_IDomainObj.GetCustomAttributeSet(701)
                                     .GetAttribute("TextblockId"));
           }

           set
           {
              m_IDomainObj.GetCustomAttributeSet(701)
                                  .SetAttribute("TextblockId", value);
           }
        }

        /// <summary>
        /// Two hops through link 501 lead from the text block to its chart.
        /// </summary>
        public IDomainObject Chart => 
           m_IDomainObj.GetLinkedObject(501).GetLinkedObject(501);

        public UChart UChart => new UChart(Chart);

        public UChart RootUChart => UChart.URootChart;
        #endregion

        public byte PartitionId
        {
            get => Convert.ToByte(m_IDomainObj.GetAttribute(24));
            set => m_IDomainObj.SetAttribute(24, value);
        }

          internal SinamicsResult OnCreate()
          {
              int newId = GetNextIdValue(); 
          
              // GetNextIdValue returns an int so that 65536, the value after a full range of Ids,
              // is caught here before the cast to ushort.
              if (newId > UInt16.MaxValue)
              { 
                  return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeBlockNumberInChart);
              } 
	  
              // The token is released when the using block ends, right after the Id is written.
              using (HookSemaphore.Instance.AcquireToken(HookSemaphoreCategory.EschewOnlineChange))
              {
                  Id = (ushort)newId;
              }
              return SinamicsResult.Ok;
          }

          #region Construction

        public UTextBlock(IDomainObject ido)
        {
            if (ido?.GetObjectType()
                .Id != 35)
            {
                throw new ArgumentException("TextBlock is required as IDomainObject!");
            }

            m_IDomainObj = ido;
        }
        #endregion


          private int GetNextIdValue()
          {
              var allTextBlocks = RootUChart.AllUTextBlocks.ToList();
  
              // Copied to a local because lambdas inside a struct cannot capture this.
              var createdTextblock = this;
              allTextBlocks = allTextBlocks
                  .Where(textblockInList => !textblockInList.Equals(createdTextblock))
                  .OrderBy(textblockInList => textblockInList.Id)
                  .ToList();
  
              int newId = 0;
              // Walks the sorted Ids and stops at the first gap: Ids 0, 1, 3 give 2, and with no
              // gap the result is the count, so 0, 1, 2 give 3. Duplicates only push the result
              // higher, so it never equals an Id in the list.
              for (int i = 0; i < allTextBlocks.Count; i++)
              {
                  if (allTextBlocks[i].Id > newId)
                       break;

                  newId++;
              }

              return newId;
          }
    }
}
