/*
 * Lists result codes as numbers: OK is zero, Error and the other failure kinds are negative, and
 * the remaining kinds are positive. Many members are only extra names for one number, so they
 * compare equal and cannot be told apart once stored.
 */
using System;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum ResultCode
   {
      OK = 0,
      Success = OK, Successful = OK, SUCCESS = OK, SUCCEEDED = OK, SUCCEED = OK, NoError = OK, Ok = OK, RC_SUCCESS = OK, S_OK = OK,
      NotSupported = 1,
      NOT_IMPLEMENTED = NotSupported, NOTIMPL = NotSupported, E_NOTIMPL = NotSupported, IR_NOT_IMPLEMENTED = NotSupported,
      KeyNotFound = 2,
      NotFound = KeyNotFound, AttributeNotFound = KeyNotFound,
      NoElement = 3,
      NoDifference = 4,
      KeyAlreadyExists = 5,
      RepeatedSelection = 6,
      ObjectTypeIncompatible = 7,

      /// <summary>
      /// Jumps to 15, leaving 8 to 14 unassigned; keep numbers stable.
      /// </summary>
      NonWritable = 15,
      NotificationSuppressed = 16,
      NotAvailable = 17,
      InvalidOperation = 18,
      Rejected = 19,
      InvalidArgument = 20, INVALID_ARGUMENT = InvalidArgument,
      OnlyOneAddressTypeSupported = 21,
      WARNING = 22,
      RC_INFO = 23,
      /// <summary>
      /// Negative values start here, so a test such as code &lt; 0 catches Error through
      /// InvalidExtension but not WARNING, NotSupported or Rejected.
      /// </summary>
      Error = -1,
      ERROR = Error, Failed = Error, FAILED = Error, FAIL = Error, Fail = Error, E_FAIL = Error, ERROR_FAIL = Error,
      RC_ERROR = Error, RC_FAILURE = Error, GeneralError = Error,
      UserBreak = -2,
      ERROR_CANCELLED = UserBreak,
      InsufficientBufferSize = -3,
      OutOfRange = -4,
      Exception = -5,
      GeneralErrorEx = Exception,
      InvalidExtension = -6
   }
}
