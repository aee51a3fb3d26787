/*
 * Contract for resolving a full directory path from a project directory.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence;

public interface IPersistencePath
{
	string GetFullDirectoryPath(string projectDirectory);
}
