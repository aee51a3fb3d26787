using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELObject.
	/// </summary>
	public interface IELObject : IEL
	{
		/// <summary>
		/// DisplayLocation and DisplaySize are settable, and CanResize reports whether a size
		/// change is allowed.
		/// </summary>
		Point DisplayLocation
		{
			get;
			set;
		}
		Size DisplaySize
		{
			get;
			set;
		}
		bool HasProperties
		{
			get;
		}
		bool SelectAfterAdd
		{
			get;
		}
        IEL GetParent();
		IELCollection GetChildren();
		void ResetChildren();
		bool CanResize();
		IImageObject GetImage(string attributeName);
		IELObjectLayout GetLayout();
		/// <summary>
		/// Returns both forcing flags at once through out parameters.
		/// </summary>
		void GetForcing(out bool forcingEnabled, out bool forcingActive);
		/// <summary>
		/// scanChildren selects whether connections of child objects are included.
		/// </summary>
		List<IELConnection> GetAllConnections(bool scanChildren);
	}

   /// <summary>
   /// Common layout interface for Diagrams (FC/LAD/STL), Charts, Steps and Transitions
   /// </summary>
   public interface IELObjectLayout
   {
      /// <summary>
      /// Id is typed as object, so compare it with Equals; == would compare references only.
      /// </summary>
      object Id
      {
         get;
      }
      /// <summary>
      /// The name of the form. If the layout applies to more than one type, they are seperated by a ',' 
      /// </summary>
      string LayoutName
      {
         get;
      }
      /// <summary>
      /// Returns the name of the default type, if multiple types are specified
      /// </summary>
      string DefaultType
      {
         get;
      }

      ELObjectLayoutType LayoutType
      {
         get;
      }
      string Description
      {
         get;
      }
   }
}
