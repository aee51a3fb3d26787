/*
 * Validates WORD literals through SemanticHelper by passing three limits: the unsigned range 0 to
 * 65535 together with a signed lower limit of -32768. CompareValues returns false for any pair of
 * values.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
   public class WordChecker : ITypeChecker
   {
      private const int SignedMinLimit = -32768;
      private const int UnSignedMaxLimit = 65535;
      private const int UnSignedMinLimit = 0;
      public ErrorCodes ValidateType(string value)
      {
         return new SemanticHelper().ValidateValue(value, UnSignedMinLimit, SignedMinLimit, UnSignedMaxLimit);
      }

      public bool CompareValues(string value1, string value2)
      {
         return false;
      }
   }
}
