namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Provides constants of all combinations of ObjectSelectors of MetaRules
    /// </summary>
    public class SplObjectSelector
    {
        /// <summary>
        /// ObjectSelector CodeBlock_FB_FC_OB
        /// </summary>
        public const string CodeBlock_FB_FC_OB = "CodeBlock_FB_FC_OB";
        /// <summary>
        /// ObjectSelector CodeBlock_FB
        /// </summary>
        public const string CodeBlock_FB = "CodeBlock_FB";
        /// <summary>
        /// ObjectSelector CodeBlock_FC
        /// </summary>
        public const string CodeBlock_FC = "CodeBlock_FC";
        /// <summary>
        /// ObjectSelector CodeBlock_OB
        /// </summary>
        public const string CodeBlock_OB = "CodeBlock_OB";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Input_Output_InOut
        /// </summary>
        public const string CodeBlock_Interface_Input_Output_InOut = "CodeBlock_Interface_Input_Output_InOut";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Input
        /// </summary>
        public const string CodeBlock_Interface_Input = "CodeBlock_Interface_Input";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Output
        /// </summary>
        public const string CodeBlock_Interface_Output = "CodeBlock_Interface_Output";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_InOut
        /// </summary>
        public const string CodeBlock_Interface_InOut = "CodeBlock_Interface_InOut";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Static
        /// </summary>
        public const string CodeBlock_Interface_Static = "CodeBlock_Interface_Static";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Constant
        /// </summary>
        public const string CodeBlock_Interface_Constant = "CodeBlock_Interface_Constant";
        /// <summary>
        /// ObjectSelector CodeBlock_Interface_Temp
        /// </summary>
        public const string CodeBlock_Interface_Temp = "CodeBlock_Interface_Temp";
        /// <summary>
        /// ObjectSelector GlobalDataBlock
        /// </summary>
        public const string GlobalDataBlock = "GlobalDataBlock";
        /// <summary>
        /// ObjectSelector GlobalDataBlock_Static
        /// </summary>
        public const string GlobalDataBlock_Static = "GlobalDataBlock_Static";
        /// <summary>
        /// ObjectSelector InstanceDatablock
        /// </summary>
        public const string InstanceDataBlock = "InstanceDataBlock";
        /// <summary>
        /// ObjectSelector PLCDataType assigned to PLC DataTypes
        /// </summary>
        public const string PLCDataType = "PLCDataType";
        /// <summary>
        /// ObjectSelector PLCDataType_Member
        /// </summary>
        public const string PLCDataType_Member = "PLCDataType_Member";
        /// <summary>
        /// ObjectSelector PLCTagTable.
        /// </summary>
        public const string PLCTagTable = "PLCTagTable";
        /// <summary>
        /// ObjectSelector PLCTagTable_Tags.
        /// </summary>
        public const string PLCTagTable_Tags = "PLCTagTable_Tags";
        /// <summary>
        /// ObjectSelector PLCTagTable_Constants.
        /// </summary>
        public const string PLCTagTable_Constants = "PLCTagTable_Constants";
    }
}
