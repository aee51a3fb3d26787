/*
 * Common surface of an editor kernel. The hosting control forwards drawing, mouse, drag-and-drop,
 * keyboard, zoom and scroll input to it, and the kernel reports back through FeedbackAvailable.
 * Drawing goes through the IGraphics passed to DoDraw, not through a Graphics object. The kernel
 * also handles inline input controls, tooltips, selection and online mode, and it exposes a tree
 * of test objects for test tools. It is IDisposable, so its owner must dispose it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IEditorKernelBase.
   /// </summary>
   public interface IEditorKernelBase : IDisposable
   {
      event EventHandler<FeedbackAvailableEventArgs> FeedbackAvailable;

      // Drawing
      Color BackColor
      {
         get;
         set;
      }

      void SetDrawFlags(bool drawToImage, bool drawBirdEye);
      void Init();
      bool DoDraw(IGraphics graphics);
      // Mouse
      void DoMouseMove(ExtendedMouseEventArgs e);
      void DoMouseDown(ExtendedMouseEventArgs e);
      void DoMouseUp(ExtendedMouseEventArgs e);
      void DoMouseDoubleClick(ExtendedMouseEventArgs e);
      void DoMouseWheel(ExtendedMouseEventArgs e);
      // Drag'n'Drop
      void DoDragStart(Point point, Keys keys);
      void DoDragEnter(DragDropEffects allowedEffects, IDataObject dataObject);
      void DoDragEnter(ExtendedDragEventArgs e);
      void DoDragLeave();
      void DoDragEnd();
      void DoDragOver(ExtendedDragEventArgs e);
      void DoDragDrop(ExtendedDragEventArgs e);
      /// <summary>
      /// Receives the current DragAction and returns the one to use, so a running drag can
      /// continue, drop or cancel.
      /// </summary>
      DragAction QueryContinueDrag(DragAction action);

      // Keyboard
      void DoKeyDown(KeyEventArgs e);
      void DoKeyUp(KeyEventArgs e);
      void DoKeyPress(KeyPressEventArgs e);
      // Zoom and scroll
      void SetScrollPosition(Point position);
      Point GetScrollPosition();
      /// <summary>
      /// Zoom is set either by an explicit factor, with a flag saying whether the change came from
      /// the mouse wheel, or by a FitZoomMode in the overload below.
      /// </summary>
      void SetZoom(float zoomFactor, bool fromMouseWheel);
      void SetZoom(FitZoomMode fit);
      float GetZoom();
      FitZoomMode GetZoomMode();
      void VisibilityRectChanged(bool updateState);

      // Inline control
      void SetCultureInfo(CultureInfo culture);
      /// <summary>
      /// The input control is placed in the given rectangle. InputControlClosed is the separate
      /// notice for when that control has gone.
      /// </summary>
      void DisplayInputControl(IEsInputControl control, Rectangle rect);
      void InputControlClosed();
      Rectangle GetControlEditRectangle(IEL logObject, string attribute);

      //Tooltips
      bool GetToolTipInfo(Point mousePosition, IESPTooltip tooltip);

      // others
      bool DrawPageNumber
      {
         get;
         set;
      }

      void DisplayObject(IEL obj);
      void SetOnline(bool online);
      bool CanSelectAll();
      bool SelectAll();
      void ClearSelection();
      void SetSelectionRectangle(Rectangle rect, Keys keys);
      /// <summary>
      /// Selects by object id. The call takes the mouse button and the MouseAction phase of the
      /// gesture, and add says whether the current selection is extended.
      /// </summary>
      void SetSelection(string id, MouseButtons button, MouseAction action, bool add);
      HelpItem GetHelpItem();

      /// <summary>
      /// For test-tools
      /// </summary>      
      // get count of first level children
      int GetTestChildrenCount();
      // get child of given index
      ITestObject GetTestChild(int index);
      // get test object for itself
      ITestObject GetAccessibilityObject();
   }

   /// <summary>
   /// Phase of a mouse gesture passed to SetSelection.
   /// </summary>
   public enum MouseAction
   {
      None,
      Down,
      Move,
      Up
   }
}
