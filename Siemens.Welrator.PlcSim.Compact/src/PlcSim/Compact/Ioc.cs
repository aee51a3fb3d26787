/*
 * Holds the app's single Unity container, filled once in the static constructor and read through
 * Resolve.
 */
using PlcSim.Interproc.Util;
using Unity;
using Unity.Lifetime;
using GalaSoft.MvvmLight;
using PlcSim.Compact.Service;
using Siemens.Welrator.PlcSim.VplcApi;

namespace PlcSim.Compact
{
	internal static class Ioc
	{
		private static UnityContainer Global { get; }

		static Ioc()
		{
			Global = new UnityContainer();
			// Design-time registrations go in first; because TryRegister skips types that are
			// already registered, a later TryRegister for the same type leaves them in place.
			if (ViewModelBase.IsInDesignModeStatic)
			{
				WireUpDesignTime();
			}
			WireUp();
		}

		private static void WireUp()
		{
			TryRegister<ActiveServices>();
			TryRegister<ServiceHoster>();
			// The controller and its State object are registered as instances, so every resolve
			// returns these same objects.
			SimulationController simulationController = new SimulationController();
			Global.RegisterInstance(simulationController);
			Global.RegisterInstance<SimulationRuntimeCallback>(simulationController.State);
		}

		/// <summary>
		/// Registers T2 for T1 only if T1 has no registration yet. With no lifetime given, the
		/// container keeps one shared instance.
		/// </summary>
		private static void TryRegister<T1, T2>(ITypeLifetimeManager lifetime = null) where T1 : class where T2 : class, T1
		{
			if (!Global.IsRegistered<T1>())
			{
				Global.RegisterType<T1, T2>(lifetime ?? new ContainerControlledLifetimeManager());
			}
		}

		private static void TryRegister<T1>(ITypeLifetimeManager lifetime = null) where T1 : class
		{
			TryRegister<T1, T1>(lifetime);
		}

		public static T Resolve<T>()
		{
			return Global.Resolve<T>();
		}

		private static void WireUpDesignTime()
		{
			TryRegister<CpuPersistence, DesignTimeCpuPersistence>();
		}

		public static void RegisterInstance<T>(T t)
		{
			Global.RegisterInstance(t);
		}
	}
}
