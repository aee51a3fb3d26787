// Stand-in for the engineering platform's command services (outside host): members the styleguide parts call.
namespace Siemens.Automation.CommonServices.CommandHandling
{
    public static class CommandDataExtensions
    {
        /// <summary>Creates the command the data describes and runs it on the processor.</summary>
        public static CommandEventArgs Execute(this ICommandData commandData, ICommandProcessor commandProcessor)
        {
            return commandProcessor.Execute(commandData.CreateCommand(commandProcessor));
        }
    }
}
