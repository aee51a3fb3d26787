/*
 * Exception type for tag errors, carrying only a message.
 */
using System;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
   public class TagException : Exception
   {
      public TagException(string s) : base(s)
      {
      }
   }
}
