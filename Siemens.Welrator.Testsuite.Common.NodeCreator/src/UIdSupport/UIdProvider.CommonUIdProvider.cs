namespace Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport
{
	using Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport.Internal;

	internal partial class UIdProvider
	{
		/// <summary>
		/// Creates the id source of a provider that was constructed without one.
		/// </summary>
		private ICommonUIdProvider CreateCommonUIdProvider()
		{
			return new CommonUIdProvider();
		}
	}
}
