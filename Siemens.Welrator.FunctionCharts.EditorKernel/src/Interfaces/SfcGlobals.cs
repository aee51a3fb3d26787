/*
 * Extends CommonGlobals with SFC editor settings: command id strings, plus the sizes, margins,
 * colors and fonts used to lay out and draw the overview editor and the detail view. Each value
 * sits in a private static field with a default and is read through a static property or getter.
 * The Set methods replace values for every editor in the process. Some values are derived rather
 * than stored: OverviewBranchHeight halves the element height, and DetailExpandWidth reuses the
 * subtitle height. No event is raised on a change, so editors see a new value only when they next
 * read it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// Common Globals for Sfc editors
    /// </summary>
    public class SfcGlobals : CommonGlobals
    {
        #region Commands

        ///<summary>
        /// Command to change the LoopTarget of a selected LoopElement.
        /// Before executing this command the Loop element have to be selected.
        /// </summary>
        public const string CommandSetLoopTarget = "FunctionCharts.SetLoopTarget";

        ///<summary>
        /// Command to change the JumpTarget of a selected JumpElement.
        /// Before executing this command the Jump element have to be selected.
        /// </summary>
        public const string CommandSetJumpTarget = "FunctionCharts.SetJumpTarget";
        #endregion Commands

        #region visualization parameters
        #region default values

        
        /// <summary>
        /// Must stay above the font fields that use it. Static initialisers run in textual order,
        /// so if this moved below them those fonts would be created with a null name.
        /// </summary>
        private static string s_DefaultFontName = "Arial";

        /// <summary>
        /// Default element size, 150 by 50. SetElementSize replaces both, and OverviewBranchHeight
        /// is derived from the height.
        /// </summary>
        private static int   s_OverviewElementWidth = 150;
        private static int   s_OverviewElementHeight = 50;
        
        /// <summary>
        /// Editor, step and transition margins. SetMargins replaces them as X/Y pairs, taken from
        /// the Width and Height of each Size.
        /// </summary>
        private static int   s_OverviewEditorMarginX = 50;
        private static int   s_OverviewEditorMarginY = 100;
        private static int   s_OverviewStepMarginX = 25;
        private static int   s_OverviewStepMarginY = 12;
        private static int   s_OverviewTransitionMarginX = 35;
        private static int   s_OverviewTransitionMarginY = 16;
        private static int   s_OverviewEditWidth = 70;
        private static int   s_OverviewEditHeight = 16;
        private static int   s_HorizontalRepeat = 40;
        private static int   s_VerticalRepeat = 30;
        /// <summary>
        /// No method here changes the loop line distances, so they keep their defaults of 2 and 5.
        /// </summary>
        private static int   s_LowerLoopLineDistance = 2;
        private static int   s_UpperLoopLineDistance = 5;
        
        /// <summary>
        /// An alpha of 68 out of 255 makes the insert highlight roughly 27 percent opaque, so
        /// content beneath it stays visible.
        /// </summary>
        private static Color s_OverviewCanInsertColor         = Color.FromArgb(68, Color.LightGreen);
        private static Color s_OverviewSelectionColor         = Color.Blue;
        private static Color s_OverviewObjectNameColor        = Color.Blue;
        private static Color s_OverviewObjectNameSelectedColor = Color.White;
        private static Color s_OverviewObjectFrameColor       = Color.Gray;
        /// <summary>
        /// Step, transition, jump and loop colors share one default RGB value but are separate
        /// fields. None of them has a setter.
        /// </summary>
        private static Color s_OverviewStepColor            = Color.FromArgb(223, 224, 232);
        private static Color s_OverviewTransitionColor      = Color.FromArgb(223, 224, 232);
        private static Color s_OverviewJumpColor            = Color.FromArgb(223, 224, 232);
        private static Color s_OverviewLoopColor            = Color.FromArgb(223, 224, 232);
        private static Color s_OverviewBackColor              = Color.White;
        private static Color s_OverviewLineColor              = Color.Black;

        private static Color s_SelectionFrameColor            = Color.Blue;
        private static int   s_SelectionFrameWidth             = 3;
        
        /// <summary>
        /// Each FontInformation here is its own instance, built with a size and a minimum size. The
        /// insert-repetition and comment fonts start out equal, but SetOverviewFontNames renames
        /// only the first.
        /// </summary>
        private static FontInformation s_StepNameFont                 = new FontInformation(s_DefaultFontName, 10, 6);
        private static FontInformation s_TransitionNameFont           = new FontInformation(s_DefaultFontName, 8, 6);
        private static FontInformation s_InsertRepetitionFont         = new FontInformation(s_DefaultFontName, 10, 6, FontStyle.Bold);
        private static FontInformation s_CommentFont                  = new FontInformation(s_DefaultFontName, 10, 6, FontStyle.Bold);

        private static Size s_InsertRepetitionTextSize = new Size(100, 20);
        
        // Detail view
        private static int s_DetailHeaderHeight = 30;
        /// <summary>
        /// This value doubles as DetailExpandWidth, so SetDetailSizes changes both.
        /// </summary>
        private static int s_DetailSubTitleHeight = 20;
        /// <summary>
        /// No method changes DetailDistance, and SetDetailSizes leaves it at 100.
        /// </summary>
        private static int s_DetailDistance = 100;

        private static Color s_DetailHeaderTextColor = Color.White;
        private static Color s_DetailHeaderBackColor = Color.Gray;
        private static Color s_DetailSubTitleTextColor = Color.Black;
        private static Color s_DetailSubTitleBackColor = Color.LightGray;
        private static Color s_DetailBackColor = Color.Gainsboro;
        private static Color s_DetailControlBackColor = Color.White;

        /// <summary>
        /// The detail fonts use a minimum size of 0 and give "Arial" literally rather than through
        /// s_DefaultFontName.
        /// </summary>
        private static FontInformation s_DetailHeaderFont = new FontInformation("Arial", 15, 0, FontStyle.Bold);
        private static FontInformation s_DetailSubTitleFont = new FontInformation("Arial", 12, 0, FontStyle.Bold);

        #endregion default values
        #region Overview Editor
        public static int OverviewEditWidth                            // Width of the edit field for names
        {          get{return s_OverviewEditWidth;}}
        public static int OverviewEditHeight                           // Height of the edit field
        {get{return s_OverviewEditHeight;}}
        public static int HorizontalRepeat                                      // number of horizontal repetitions for SFC diagram
        {get{return s_HorizontalRepeat;}}
        public static int VerticalRepeat                                        // number of vertical repetitions for SFC diagram
        {get{return s_VerticalRepeat;}}
        public static int OverviewEditorMarginX                        // Left/Right Margin for the whole layout
        {get{return s_OverviewEditorMarginX;}}
        public static int OverviewEditorMarginY                        // Lower/Upper Margin for the whole layout
        {get{return s_OverviewEditorMarginY;}}
        public static int OverviewStepMarginX
        {get{return s_OverviewStepMarginX;}}
        public static int OverviewStepMarginY
        {   get{return s_OverviewStepMarginY;}}
        public static int OverviewTransitionMarginX
        {   get{return s_OverviewTransitionMarginX;}}
        public static int OverviewTransitionMarginY
        {   get{return s_OverviewTransitionMarginY;}}
        
        public static int OverviewElementWidth                         // plot width for the element pics
        {get{return s_OverviewElementWidth;}}
        public static int OverviewElementHeight                         // plot height for the element pics
        {get{return s_OverviewElementHeight;}}
        
        /// <summary>
        /// Integer division: a height of 50 gives 25, and an odd height such as 51 also gives 25
        /// because the remainder is dropped.
        /// </summary>
        public static int OverviewBranchHeight                          // height for alternative or simultanous branches
        {get{return s_OverviewElementHeight/2;}}
        public static int LowerLoopLineDistance                         // distance of Loop line to lower edge of last Step
        {get{return s_LowerLoopLineDistance;}}
        public static int UpperLoopLineDistance                         // distance of Loop line to upper edge of first step
        {get{return s_UpperLoopLineDistance;}}
        public static Color OverviewCanInsertColor              // color, where a element can be inserted
        {get{return s_OverviewCanInsertColor;}}
        public static Color OverviewSelectionColor              // color of selected element
        {get{return s_OverviewSelectionColor;}}
        public static Color OverviewObjectNameColor             // color for the object name
        {get{return s_OverviewObjectNameColor;}}
        public static Color OverviewObjectNameSelectedColor     // color for the object name when it is selcted
        {get{return s_OverviewObjectNameSelectedColor;}}
        public static Color OverviewObjectFrameColor            // color for the object frame
        {get{return s_OverviewObjectFrameColor;}}
        
        public static Color OverviewStepColor                   // color for the Step Icon
        {get{return s_OverviewStepColor;}}
        public static Color OverviewTransitionColor             // color for the Transition Icon
        {get{return s_OverviewTransitionColor;}}
        public static Color OverviewJumpColor                   // color for the Jump Icon
        {get{return s_OverviewJumpColor;}}
        public static Color OverviewLoopColor                   // color for the Loop Icon
        {get{return s_OverviewLoopColor;}}
        public static Color OverviewBackColor                   // background color
        {get{return s_OverviewBackColor;}}
        public static Color OverviewLineColor                   // color for the lines
        {get{return s_OverviewLineColor;}}
        
        
        public static Color SelectionFrameColor                // Color for the selection frame
        {get{return s_SelectionFrameColor;}}
        public static int SelectionFrameWidth                   // Width of the selection frame
        {get{return s_SelectionFrameWidth;}}
        
        /// <summary>
        /// Returns the shared instance, not a copy. A later SetOverviewFontNames renames the object
        /// the caller holds, while SetOverviewFonts swaps the reference and leaves the caller's
        /// object untouched.
        /// </summary>
        public static FontInformation GetStepNameFont()         // FontSize for SequenceElement names
        {return s_StepNameFont;}

        public static FontInformation GetTransitionNameFont()   // FontSize for TransitionElement names
        {return s_TransitionNameFont;}      

        public static FontInformation GetInsertRepetitionFont()  // FontSize for Name of inserted number of steps/transitions
        {return s_InsertRepetitionFont;}         
        
        public static FontInformation GetCommentFont()          // FontSize for Comments
        {return s_CommentFont;}                 

        public static System.Drawing.Size GetInsertRepetitionTextSize()          // Size for edit Box for inserted number of steps/transitions
        {return s_InsertRepetitionTextSize;}         

        #endregion Overview Editor
        #region Detail View

        public static int DetailHeaderHeight
        {get{return s_DetailHeaderHeight;}}
        public static int DetailSubTitleHeight
        {get{return s_DetailSubTitleHeight;}}
        public static int DetailDistance
        {get{return s_DetailDistance;}}
        /// <summary>
        /// Returns the subtitle height, 20 by default; there is no separate field for the expand
        /// width.
        /// </summary>
        public static int DetailExpandWidth
        {get{return s_DetailSubTitleHeight;}}

        public static Color DetailHeaderTextColor
        {get{return s_DetailHeaderTextColor;}}
        public static Color DetailHeaderBackColor
        {get{return s_DetailHeaderBackColor;}}
        public static Color DetailSubTitleTextColor
        {get{return s_DetailSubTitleTextColor;}}
        public static Color DetailSubTitleBackColor
        {get{return s_DetailSubTitleBackColor;}}
        public static Color DetailBackColor
        {get{return s_DetailBackColor;}}
        public static Color DetailControlBackColor
        {get{return s_DetailControlBackColor;}}
        public static FontInformation DetailHeaderFont
        {get{return s_DetailHeaderFont;}}
        public static FontInformation DetailSubTitleFont
        {get{return s_DetailSubTitleFont;}}
        #endregion Detail View
#endregion visualization parameters

        #region Methods
        #region override static values
        /// <summary>
        /// Replaces width and height together, and OverviewBranchHeight follows the new height on
        /// its next read.
        /// </summary>
        public static void SetElementSize(System.Drawing.Size size)
        {
            s_OverviewElementWidth = size.Width;
            s_OverviewElementHeight = size.Height;
        }

        /// <summary>
        /// Width feeds the X margin and Height the Y margin of each pair. All six fields change in
        /// one call.
        /// </summary>
        public static void SetMargins(System.Drawing.Size editorMargin, System.Drawing.Size stepMargin, System.Drawing.Size transitionMargin)
        {
            s_OverviewEditorMarginX = editorMargin.Width; 
            s_OverviewEditorMarginY = editorMargin.Height;
            s_OverviewStepMarginX = stepMargin.Width;
            s_OverviewStepMarginY = stepMargin.Height;
            s_OverviewTransitionMarginX = transitionMargin.Width;
            s_OverviewTransitionMarginY = transitionMargin.Height;
        }

        public static void SetDetailSizes(int headerHeight, int subTitleHeight)
        {
            s_DetailHeaderHeight = headerHeight;
            s_DetailSubTitleHeight = subTitleHeight;
        }

        /// <summary>
        /// Stores the caller's FontInformation objects themselves, so a later SetOverviewFontNames
        /// renames those caller-owned objects. The comment font is not part of this call.
        /// </summary>
        public static void SetOverviewFonts(FontInformation stepNameFont, FontInformation transitionNameFont, FontInformation insertRepetitionFont)
        {
            s_StepNameFont = stepNameFont;
            s_TransitionNameFont = transitionNameFont;
            s_InsertRepetitionFont = insertRepetitionFont;
        }

        public static void SetDetailViewFonts(FontInformation headerFont, FontInformation subTitleFont)
        {
            s_DetailHeaderFont = headerFont;
            s_DetailSubTitleFont = subTitleFont;
        }

        /// <summary>
        /// Renames the current instances in place through SetFontName, so every holder of those
        /// objects sees the new name. The comment font keeps its name.
        /// </summary>
        public static void SetOverviewFontNames(string stepNameFont, string transitionNameFont, string insertRepetitionFont)
        {
            s_StepNameFont.SetFontName(stepNameFont);
            s_TransitionNameFont.SetFontName(transitionNameFont);
            s_InsertRepetitionFont.SetFontName(insertRepetitionFont);
        }

        /// <summary>
        /// Renames the two detail fonts in place, just as SetOverviewFontNames does for the
        /// overview fonts.
        /// </summary>
        public static void SetDetailViewFontNames(string headerFont, string subTitleFont)
        {
            s_DetailHeaderFont.SetFontName(headerFont);
            s_DetailSubTitleFont.SetFontName(subTitleFont);
        }

        /// <summary>
        /// SetTifPrefix stores whatever string it receives, null included, and TifPrefix returns it
        /// unchanged.
        /// </summary>
        private static string m_TifPrefix = "SFCEditor.";
        public static string TifPrefix
        {
            get { return m_TifPrefix; }
        }
        public static void SetTifPrefix(string prefix)
        {
            m_TifPrefix = prefix;
        }
        #endregion override static values
        #endregion Methods

    }
}
