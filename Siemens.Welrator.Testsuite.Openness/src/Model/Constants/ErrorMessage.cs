/*
 * Message texts for rename failures; null-or-empty names and reserved characters share one text,
 * and the private constructor prevents creating instances.
 */
namespace Siemens.Welrator.Testsuite.Openness.Model.Constants
{
	public class ErrorMessage
	{
		public const string Rename_ValueIsNullOrEmpty = "Provided name contains invalid characters";

		public const string Rename_ValueHasWindowsReservedCharacters = "Provided name contains invalid characters";

		public const string Rename_ValueHasMoreLengthThan125 = "Provided name contains more than 125 characters";

		public const string Rename_ValueIsNotUnique = "The object with the same name already exists";

		private ErrorMessage()
		{
		}
	}
}
