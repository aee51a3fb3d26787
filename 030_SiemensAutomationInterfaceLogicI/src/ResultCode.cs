using System;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum ResultCode
   {
      OK = 0,
      NotSupported = 1,
      KeyNotFound = 2,
      NoElement = 3,
      NoDifference = 4,
      KeyAlreadyExists = 5,
      RepeatedSelection = 6,
      ObjectTypeIncompatible = 7,

      /// <summary>
      /// Jumps to 15, leaving 8 to 14 unassigned; keep numbers stable.
      /// </summary>
      NonWritable = 15,
      Error = -1,
      UserBreak = -2,
      InsufficientBufferSize = -3,
      OutOfRange = -4,
      Exception = -5,
      InvalidExtension = -6
   }
}
