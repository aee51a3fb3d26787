/*
 * Scopes for the name service; the enum is stored in one byte, and None is zero.
 */
namespace Siemens.Automation.MicroFrame.NameService
{
	internal enum NameServiceScope : byte
	{
		None,
		Parent,
		Host,
	}
}
