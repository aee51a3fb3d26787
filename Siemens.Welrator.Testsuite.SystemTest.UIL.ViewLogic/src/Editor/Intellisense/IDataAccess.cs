/*
 * Read-only string properties describing one data item, from its name and data type to its display
 * name.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
	internal interface IDataAccess
	{
		string Name { get; }

		string DataType { get; }

		string AccessLevel { get; }

		string TagType { get; }

		string Comment { get; }

		string DisplayName { get; }

	}
}
