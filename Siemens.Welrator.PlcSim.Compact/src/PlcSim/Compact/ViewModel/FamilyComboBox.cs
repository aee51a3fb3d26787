/*
 * Maps CPU families to shared combo-box items and back, using each item's display label as the key
 * on the way back. GetComboItem and GetItems hand out the same static instances, so an item from
 * one is found by reference in the list from the other.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using PlcSim.Interproc;

namespace PlcSim.Compact.ViewModel
{
    public static class FamilyComboBox
    {

        /// <summary>
        /// Each item is created once for the type, and every caller receives the same ComboBoxItem
        /// objects.
        /// </summary>
        private static readonly ComboBoxItem ComboBox1200Cpu = new ComboBoxItem { Content = "S7-1200" };

        private static readonly ComboBoxItem ComboBox1500Cpu = new ComboBoxItem { Content = "S7-1500" };

        private static readonly ComboBoxItem ComboBox1500RHCpu = new ComboBoxItem { Content = "S7-1500R/H" };

        private static readonly ComboBoxItem ComboBoxEt200SpCpu = new ComboBoxItem { Content = "ET 200SP" };

        private static readonly ComboBoxItem ComboBoxEt200ProCpu = new ComboBoxItem { Content = "ET 200pro" };

        public static ComboBoxItem GetComboItem(Family family) {
            switch (family) {
                case Family.WELRATOR_S7_1200:
                    return ComboBox1200Cpu;
                case Family.WELRATOR_S7_1500:
                    return ComboBox1500Cpu;
                case Family.WELRATOR_S7_1500_V2:
                    return ComboBox1500RHCpu;
                case Family.WELRATOR_ET200_CPU_SP:
                    return ComboBoxEt200SpCpu;
                case Family.WELRATOR_ET200_CPU_PRO:
                    return ComboBoxEt200ProCpu;
            }

            // Families without an item, UnknownDevice among them, yield null.
            return null;
        }
        /// <remarks>Must be extended in order for other CPU Families to be available in the list</remarks>
        public static List<ComboBoxItem> GetItems()
        {
            // Each call builds a new list, but it holds the same five item instances in a fixed
            // order.
            return new List<ComboBoxItem>()
            {
                ComboBox1200Cpu,
                ComboBox1500Cpu,
                ComboBox1500RHCpu,
                ComboBoxEt200SpCpu,
                ComboBoxEt200ProCpu
            };
        }

        public static Family GetFamily(ComboBoxItem value)
        {
            // The label read back from Content must match a case in ConvertStringToFamily exactly,
            // including letter case.
            return ConvertStringToFamily(value.Content.ToString());
        }
        private static Family ConvertStringToFamily(string family)
        {
            switch (family)
            {
                case "S7-1200":
                    return Family.WELRATOR_S7_1200;
                case "S7-1500":
                    return Family.WELRATOR_S7_1500;
                case "S7-1500R/H":
                    return Family.WELRATOR_S7_1500_V2;
                case "ET 200SP":
                    return Family.WELRATOR_ET200_CPU_SP;
                case "ET 200pro":
                    return Family.WELRATOR_ET200_CPU_PRO;
                default:
                    // Any label not listed here, including a renamed item, maps to UnknownDevice.
                    return Family.UnknownDevice;
            }
        }
    }
}
