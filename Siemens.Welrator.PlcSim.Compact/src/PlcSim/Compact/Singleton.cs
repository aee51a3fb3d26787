/*
 * Routes instance registration into the shared Ioc container; Register is virtual so subclasses
 * can replace it.
 */
namespace PlcSim.Compact
{
	public class Singleton
	{
		public virtual void Register<T>(T t)
		{
			Ioc.RegisterInstance(t);
		}
	}
}
