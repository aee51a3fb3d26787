using System;
using System.Drawing;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// An object's or attribute's icon, handed over as an icon or as its native handle.
   /// </summary>
   public class AIIcon
   {
      private readonly Icon m_Icon;
      private readonly IntPtr m_Handle;

      public AIIcon(Icon icon)
      {
         m_Icon = icon;
         m_Handle = icon != null ? icon.Handle : IntPtr.Zero;
      }

      public AIIcon(IntPtr handle)
      {
         m_Handle = handle;
      }

      public Icon Icon
      {
         get { return m_Icon ?? (m_Handle != IntPtr.Zero ? Icon.FromHandle(m_Handle) : null); }
      }

      public IntPtr IntPtr
      {
         get { return m_Handle; }
      }
   }
}
