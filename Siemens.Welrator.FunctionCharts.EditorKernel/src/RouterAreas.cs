#region Using directives

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    #region Types:RouterAreas
    /// <summary>
    /// This class encapsulate a list of areas of elements that must be convert to a
    /// byte array.
    /// This array was send to the routing instance. After modification the array
    /// must be convert back to the WE object.
    /// </summary>
    internal class RouterAreas : List<ObjectArea>, IDisposable
    {
        #region Construction and Destruction
        public RouterAreas()
        {
        }

        public void Dispose()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Dispose();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copy the list of ObjectArea into a new memory stream.
        /// </summary>
        /// <param name="memStream"></param>
        /// <param name="count"></param>
        public byte[] ToByte(ref MemoryStream memStream, ref int count, int xOffset)
        {
            BinaryWriter streamWriter;
            ObjectArea oArea;
            int size = 0;

            // Sizes are summed first so the stream's capacity matches the data, and count totals
            // what each area reports.
            count = 0;
            for( int i = 0; i < Count; i++)
            {
                oArea = this[i];
                size += oArea.MemorySize();
            }
            // prepare the memory stream
            memStream = new MemoryStream(size);
            streamWriter = new BinaryWriter(memStream);

            for( int i = 0; i < this.Count; i++)
            {
                oArea = this[i];
                // The last child of each area is marked as the end of its group before the area is
                // written.
                oArea.GetLastChild().GroupTerminate();
                count += oArea.ToByte(streamWriter, true,xOffset);
            }
            // Returns the internal buffer so the native call can write results back into
            // memStream.
            return memStream.GetBuffer();
        }

        /// <summary>
        /// Retrieve the memory stream from our data structure.
        /// The memory stream are actually fill into the controls.
        /// </summary>
        public void FromByte(MemoryStream memStream, int xOffset)
        {
            BinaryReader streamReader = new BinaryReader(memStream);

            // Rewinds so records are read in the order they were written.
            memStream.Seek(0, SeekOrigin.Begin);

            for (int i = 0; i < this.Count; i++)
            {
                this[i].FromByte(streamReader,xOffset);
            }
        }

        /// <summary>
        /// Clear the area stream.
        /// </summary>
        protected new void Clear()
        {
            // free all objects
            foreach (ObjectArea area in this)
            {
                area.Dispose();
            }

            base.Clear();
        }

        public new void Add(ObjectArea area)
        {
            base.Add(area);
        }
        #endregion
    }
    #endregion
}
