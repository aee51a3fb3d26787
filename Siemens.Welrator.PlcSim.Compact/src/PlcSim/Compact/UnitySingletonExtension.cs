/*
 * Extension form of Ioc.RegisterInstance that lets any object register itself under its static
 * type T.
 */
namespace PlcSim.Compact
{
	public static class UnitySingletonExtension
	{
		public static void RegisterSingleton<T>(this T t)
		{
			Ioc.RegisterInstance(t);
		}
	}
}
