namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
	/// <summary>
	/// Describes an intellisense search type.
	/// </summary>
	internal enum SearchKind
	{
		/// <summary>
		/// Undefined search type.
		/// </summary>
		Undef = 0,

		/// <summary>
		/// Keyword driven intellisense search or in general punctuator triggered search.
		/// </summary>
		Keywords = 1,

		/// <summary>
		/// Queried/Cache item driven search.
		/// </summary>
		CacheItems = 2,
	}
}
