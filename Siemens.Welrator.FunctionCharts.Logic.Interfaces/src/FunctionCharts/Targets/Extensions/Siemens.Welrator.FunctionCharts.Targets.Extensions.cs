/*
 * Declares the factory that builds a TargetExtension from a target's ITargetMeta and its
 * ICoreObject.
 */
namespace Siemens.Welrator.FunctionCharts.Targets.Extensions
{
    public interface ITargetExtensionFactory
    {
        Siemens.Welrator.FunctionCharts.Targets.Extensions.TargetExtension CreateTargetExtension(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ITargetMeta targetMeta, Siemens.Automation.ObjectFrame.ICoreObject target);
    }
}
