/*
 * Splits a pin path array into chart names, a block name and a pin name. The last element is the
 * pin, the one before it is the block, and all earlier elements are charts from the root downward.
 * Create rejects arrays shorter than three, so there is always at least one chart name. Example:
 * {"A","B","Blk","P"} gives BlockIndex 2, PinIndex 3, and charts A and B.
 */
using System.Collections;

namespace Siemens.MC.Drives.Dcc.DccLogic.Trace
{
    class PinPath
    {
        readonly string[] m_PinPath;

        public int BlockIndex
        {
            get
            {
                return m_PinPath.Length - 2;
            }
        }


        public int PinIndex
        {
            get
            {
                return m_PinPath.Length - 1;
            }
        }

        public string BlockName
        {
            get
            {
                return m_PinPath[BlockIndex];
            }
        }

        public string PinName
        {
            get
            {
                return m_PinPath[PinIndex];
            }
        }

        public IEnumerable ChartNames
        {
            get
            {
                for (int i = 0; i < BlockIndex; i++)
                {
                    yield return m_PinPath[i];
                }
            }
        }


        public static PinPath Create(string[] pinPathArray)
        {
            if (pinPathArray.Length < 3)
            {
                return null;
            }
            return new PinPath(pinPathArray);
        }

        PinPath(string[] pinPath)
        {
            m_PinPath = pinPath;
        }
    }
}
