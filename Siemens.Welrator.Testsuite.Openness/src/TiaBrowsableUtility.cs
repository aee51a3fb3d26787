/*
 * Maps a browsable to the browsable form of its underlying core object when one exists, otherwise
 * returns it unchanged.
 */
namespace Siemens.Welrator.Testsuite.Openness
{
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.Basics.Extensions;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.ObjectFrame;

	class TiaBrowsableUtility
	{
		/// <summary>
		/// To resolve for Openness project browsable
		/// </summary>
		/// <param name="opennessBrowsable"></param>
		/// <returns></returns>
		public IBrowsable ResolveOpennessProjectBrowsable(IBrowsable opennessBrowsable)
		{
			// Null input, no core object, or a non-browsable one all give null here.
			IBrowsable coreBrowsable = opennessBrowsable?.GetService<ICoreObject>() as IBrowsable;

			// Null is returned only for null input.
			return coreBrowsable ?? opennessBrowsable;
		}
	}
}
