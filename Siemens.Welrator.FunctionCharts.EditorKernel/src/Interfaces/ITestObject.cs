using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for ITestObject.
   /// </summary>
   public interface ITestObject
   {
      // ITypeConvertible impl
      Rectangle Bounds
      {
         get;
      }

      // ISetNameValue impl
      string Name
      {
         get;
         set;
      }         
      
      string TifId
      {
         get;
      }      
      
      string Value
      {
         get;
         set;
      }

      // ITestControlBehavior impl
      string DefaultAction
      {
         get;
      }

      string Description
      {
         get;
      }

      string Help
      {
         get;
      }

      string KeyboardShortcut
      {
         get;
      }      
      
      string TopLevelControlName
      {
         get;
      }

      /// <summary>
      /// Role and State use Windows Forms accessibility enums, and AccessibleStates is a flags
      /// value that can combine several states.
      /// </summary>
      AccessibleRole Role
      {
         get;
      }

      AccessibleStates State
      {
         get;
      }

      /// <param name="x">x-coordinate relative to the controls left edge</param>
      /// <param name="y">y-coordinate relative to the controls top edge</param>      
      ITestObject HitTest(int x, int y);

      ITestObject GetParent();
      /// <summary>
      /// GetChildCount bounds GetChild: valid indexes are 0 to count minus 1, e.g. 0 to 2 for three
      /// children.
      /// </summary>
      int GetChildCount();
      ITestObject GetChild(int index);
      /// <summary>
      /// Follows AccessibleNavigation directions such as Next, Previous and FirstChild.
      /// </summary>
      ITestObject Navigate(AccessibleNavigation navdir);
   }
}
