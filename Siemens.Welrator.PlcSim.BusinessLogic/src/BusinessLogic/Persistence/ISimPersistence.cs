/*
 * Persistence contract that also acts as a service provider, with a settable path.
 */
using System;
using Siemens.Automation.ProjectManager.Persistence;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence;

public interface ISimPersistence : ITiaPersistence, IServiceProvider
{
	void SetPath(string path);
}
