/*
 * Keeps a table of multi-instance parameter blocks as one Int16 array attribute on a parameter
 * parent. It maps between flat parameter indices and pairs of IO index and instance number. Read
 * loads the array, and AddAndWrite appends an entry and stores the array back. The Calc methods
 * walk the entries from the start. A walk stops at the first entry whose IO index is past the
 * target, so entries must be kept in ascending IO index order.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using Siemens.Automation.MicroFrame;
    using Siemens.Automation.CommonServices.FrameApplication;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.FunctionCharts.MicroModel;
    using Siemens.Welrator.FunctionCharts.CoreModel;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    using ES = Siemens.Welrator.ES.Interfaces;
    using EsErrorHandling = Siemens.Welrator.ES.ErrorHandling;
    using CoreElement = Siemens.Automation.ObjectFrame.Element;
    using CoreElementId = Siemens.Automation.ObjectFrame.ElementId;
    using Command = Siemens.Automation.CommonServices.FrameApplication.ConstFrameCommands;

    /// <summary>
    /// A null array means the table has no entries. Each entry is a pair of array slots starting at
    /// an even offset.
    /// </summary>
    internal struct ParameterInfo
    {
        private readonly CoreArrayInt16 m_Data;

        private ParameterInfo(CoreArrayInt16 data)
        {
            m_Data = data;
        }

        public static ParameterInfo Read(IMicroObject parameterParent)
        {
            // If the parent is null or has no such attribute, the result is empty rather than an
            // error.
            CoreArrayInt16 data = (CoreArrayInt16)parameterParent?.GetAttribute(ParameterParentData.Attributes.ParameterInfo);
            return new ParameterInfo(data);
        }

        /// <summary>
        /// The info is passed by ref because an empty info is replaced by a new struct that owns a
        /// fresh array, and the caller must see that replacement.
        /// </summary>
        public static void AddAndWrite(IMicroObject parameterParent, int ioIndex, int count, ref ParameterInfo info)
        {
            if (info.m_Data == null)
            {
                // The parent instance is activated only when the first entry is added, before any
                // array exists.
                parameterParent.Context.ActivateInstance(parameterParent, null, default(MicroRelationId));
                info = new ParameterInfo(new CoreArrayInt16(2));
            }
            // Both values are cast to short, so they must fit in the Int16 range.
            info.m_Data.Add((short)ioIndex);
            info.m_Data.Add((short)count);
            info.Write(parameterParent);
        }

        public void Write(IMicroObject parameterParent)
        {
            parameterParent.SetAttribute(ParameterParentData.Attributes.ParameterInfo, this.m_Data);
        }

        public bool IsEmpty()
        {
            return m_Data == null;
        }

        public bool IsValidEntry(int entry)
        {
            return m_Data != null && entry >= 0 && entry < m_Data.Count;
        }

        public static int NextEntry(int entry)
        {
            // each entry consists of two ints:
            // the first int describes the continuous ioIndex range
            // the second int is the number of instances connected to this block
            return entry + 2;
        }

        public int GetIOIndex(int entry)
        {
            return m_Data[entry];
        }

        public int GetInstanceCount(int entry)
        {
            return m_Data[entry + 1];
        }

        /// <summary>
        /// This changes only the array in memory; Write sets the array on the parent.
        /// </summary>
        public void SetInstanceCount(int entry, int count)
        {
            m_Data[entry + 1] = (short)count;
        }

        public int FindEntry(int ioIndex)
        {
            if (m_Data != null)
            {
                for (int entry = 0; this.IsValidEntry(entry); entry = NextEntry(entry))
                {
                    if (GetIOIndex(entry) == ioIndex)
                    {
                        return entry;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Example with entries (2,3) and (5,2): parameter 3 gives offset 1 in the first block, so
        /// number is 2 and the IO index is 2. Parameter 6 is past that block and becomes 4, which
        /// lies before IO index 5, so the result is IO index 4 with number 0. Parameter 7 becomes 5
        /// and gives number 1.
        /// </summary>
        public int CalcIOIndex(int parameterIndex, out int number)
        {
            if (this.m_Data != null)
            {
                for (int entry = 0; IsValidEntry(entry); entry = NextEntry(entry))
                {
                    int offset = parameterIndex - GetIOIndex(entry);
                    if (offset >= 0)
                    {
                        int instanceCount = GetInstanceCount(entry);
                        if (offset < instanceCount)
                        {
                            number = offset + 1;
                            return parameterIndex - offset;
                        }
                        else
                        {
                            // A skipped block fills instanceCount parameter slots but only one IO
                            // index, so the extra slots are taken off.
                            parameterIndex -= instanceCount - 1;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // A number of 0 means the parameter lies outside any multi-instance block.
            number = 0;
            return parameterIndex;
        }

        /// <summary>
        /// This is the inverse of CalcIOIndex. With entries (2,3) and (5,2), IO index 5 with number
        /// 2 gives 5 + 2 + 1 = 8. IO index 4 with number 0 gives 6.
        /// </summary>
        public int CalcParameterIndex(int ioIndex, int number)
        {
            int parameterIndex = ioIndex;
            if (m_Data != null)
            {
                for (int entry = 0; IsValidEntry(entry); entry = NextEntry(entry))
                {
                    int offset = ioIndex - GetIOIndex(entry);
                    if (offset >= 0)
                    {
                        int instanceCount = GetInstanceCount(entry);
                        if (offset == 0)
                        {
                            // At a block start, number must be between 1 and the instance count;
                            // otherwise -1 is returned.
                            return (number < 1 || number > instanceCount) ? -1 : (parameterIndex + number - 1);
                        }
                        else
                        {
                            parameterIndex += instanceCount - 1;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // An IO index that does not start a block only accepts number 0.
            return (number != 0) ? -1 : parameterIndex;
        }
    }
}
