/*
 * Holds process-wide editor settings as static members: multi-selection bit constants, fixed
 * data-format names for clipboard and drag-and-drop, colors, font descriptions and drag-operation
 * kinds. The text colors live in private static fields. SetTextColors overwrites them and the
 * read-only color properties return them, so every later reader sees a change. FontInformation is
 * a small holder whose name alone can be changed, and only from inside the assembly. SfcGlobals
 * derives from this class and adds SFC-specific settings.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// Common Globals for Visu editors
    /// </summary>
    public class CommonGlobals
    {
        #region Multi Selection Flags

        /// <summary>
        /// Each flag is its own bit, so a mixed selection is an OR: Block | SfcElement = 0x05.
        /// MSFlagNone (0) means no kind is set.
        /// </summary>
        public const long MSFlagNone = 0;                    // None flag
        public const long MSFlagBlock = 0x01;                // Block
        public const long MSFlagConnection = 0x02;           // connection (not connection points)
        public const long MSFlagSfcElement = 0x04;           // SFC element
        public const long MSFlagSfcTextBlock = 0x08;         // SFC Text
        #endregion

        #region clipboard format identifier

        /// <summary>
        /// Each format property returns a fixed literal, so code that writes a data object and code
        /// that reads it match only if both use the same property. ClipboardFormatUseDragImages
        /// returns "UseDragImage", the one name without the CG prefix.
        /// </summary>
        public static string ClipboardFormatDragImages      // Drag images of the selected Objects for the SeqOverviewElement
        {
            get { return "CGDragImages"; }
        }

        public static string ClipboardFormatZoomFactor      // Zoomfactor for the dragged objekt
        {
            get { return "CGZoom"; }
        }

        public static string ClipboardLocationOffset
        {
            get { return "CGLocationOffset"; }
        }

        public static string ClipboardLinePoints
        {
            get { return "CGLinePoints"; }
        }

        public static string ClipboardDragConnectionPosition
        {
            get { return "CGDragPosition"; }
        }

        public static string ClipboardPasteConnectionPosition
        {
            get { return "CGPastePosition"; }
        }

        public static string ClipboardSelectedEnd
        {
            get { return "CGSelectedEnd"; }
        }

        public static string ClipboardFormatChart          // statechart object
        {
            get { return "CGChart"; }
        }

        public static string ClipboardFormatSize
        {
            get { return "CGObjectSize"; }
        }

        public static string ClipboardMouseOffsetToObject
        {
            get { return "CGMouseOffsetToObject"; }
        }
        public static string ClipboardFormatJumpObject
        {
            get { return "CGJumpObject"; }
        }

        public static string ClipboardFormatLoopObject
        {
            get { return "CGLoopObject"; }
        }

        public static string ClipboardFormatIndex
        {
            get { return "CGIndex"; }
        }

        public static string ClipboardFormatUseDragImages      // Drag images of the selected Objects for the SeqOverviewElement
        {
            get { return "UseDragImage"; }
        }
        #endregion

        /// <summary>
        /// Backing field for Hover. The protected setter lets derived classes replace the color
        /// that MouseHoverColor returns publicly.
        /// </summary>
        private static System.Drawing.Color s_Hover = System.Drawing.Color.LightBlue;

        protected static System.Drawing.Color Hover
        {
            get { return s_Hover; }
            set { s_Hover = value; }
        }

        #region Sfc contacts
        /// <summary>
        /// Flags: Read | Write gives 0x3, and None (0) has no bit set.
        /// </summary>
        [Flags]
        public enum SfcContactType
        {
            None  = 0,
            Read  = 0x1,
            Write = 0x2
        }
        #endregion

        #region color handling

        /// <summary>
        /// Defaults for the color properties below. No method in this class changes
        /// OperandPartitionText, so it stays Blue.
        /// </summary>
        private static System.Drawing.Color Text = System.Drawing.Color.Black;
        private static System.Drawing.Color ErrorText = System.Drawing.Color.White;
        private static System.Drawing.Color ErrorBack = System.Drawing.Color.Red;
        private static System.Drawing.Color WarningBack = System.Drawing.Color.Yellow;
        private static System.Drawing.Color OperandPartitionText = System.Drawing.Color.Blue;

        #endregion 

        #region GetFontInformation
        /// <summary>
        /// Sizes arrive as int and are stored as float, so a constructor cannot carry a fractional
        /// size such as 9.5. The only mutator is the internal SetFontName, so a rename is seen by
        /// every holder of the same instance.
        /// </summary>
        public  class FontInformation
        {
            private string m_Name;
            private float  m_Size;
            private float  m_MinSize;
            private System.Drawing.FontStyle m_FontStyle;
            
            
            public string Name      // Fontname
            { 
                get{return m_Name;}
            }
            
            public float Size        // FontSize
            {
                get{return m_Size;}
            }
            
            public float MinSize            // minimal FontSize
            {
                get{return m_MinSize;}
            }

            public System.Drawing.FontStyle FontStyle
            {
                get{return m_FontStyle;}
            }
            

            /// <summary>
            /// This three-argument form fixes the style at FontStyle.Regular.
            /// </summary>
            public FontInformation(string name, int size, int minSize)
            {
                m_Name = name;
                m_Size = size;
                m_MinSize = minSize;
                m_FontStyle = FontStyle.Regular;
            }

            public FontInformation(string name, int size, int minSize, System.Drawing.FontStyle fontStyle)
            {
                m_Name = name;
                m_Size = size;
                m_MinSize = minSize;
                m_FontStyle = fontStyle;
            }

            internal void SetFontName(string name)
            {
                m_Name = name;
            }
        }

        #endregion

        #region check position

        /// <summary>
        /// Members count up from None = 0 to LoopTarget = 4.
        /// </summary>
        public enum DragOperation
        {
            None = 0,
            Control,
            Connection,
            JumpTarget,
            LoopTarget,
        }
        #endregion check position



        public static System.Drawing.Color TextColor
        {
            get{return Text;} 
        }
        
        public static System.Drawing.Color ErrorTextColor
        {
            get{return ErrorText;} 
        }

        public static System.Drawing.Color ErrorBackColor
        {
            get{return ErrorBack;} 
        }

        public static System.Drawing.Color WarningBackColor
        {
            get{return WarningBack;}
        }

        public static System.Drawing.Color OperandPartitionTextColor
        {
            get{return OperandPartitionText;}
        }

        public static Color MouseHoverColor
        {
            get { return Hover; }
        }

        /// <summary>
        /// Overwrites shared static state. Every editor that reads TextColor, ErrorTextColor,
        /// ErrorBackColor or WarningBackColor afterwards gets the new values.
        /// OperandPartitionTextColor is not part of this call.
        /// </summary>
        public static void SetTextColors(System.Drawing.Color text, System.Drawing.Color errorText, System.Drawing.Color errorBack, System.Drawing.Color warningBack)
        {
            Text = text;
            ErrorText = errorText;
            ErrorBack = errorBack;
            WarningBack = warningBack;    
        }

    }
}
