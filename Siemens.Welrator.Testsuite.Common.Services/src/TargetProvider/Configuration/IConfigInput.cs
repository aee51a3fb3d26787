using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration
{
    /// <summary>
    /// Represents an configuration input to input configuration values
    /// </summary>
    public interface IConfigInput
    {
        /// <summary>
        ///  Retrieves the list of enum configuration based on the context(task or target_port etc) and enum ids
        /// </summary>
        /// <param name="context">Context of the asking configuration values</param>
        /// <param name="enumIds">list of ids of enum configuration of type IConfig_Core.EnumId</param>
        /// <returns>list of enum configuration</returns>
        Dictionary<string, IConfigObject> GetEnums(string context, IList<string> enumIds);

        /// <summary>
        /// Retrieves enum configuration based on the task and enum id
        /// </summary>
        ///  <param name="context">Context of the asking configuration values</param>
        /// <param name="enumId">id of the enum configuration. Type of enum configuration should be IConfig_Core.EnumId</param>
        /// <returns>enum configuration</returns>
        IConfigObject GetEnum(string context, string enumId);

        /// <summary>
        /// Retrieves the list of enum configuration dependency information based on the first enum configuration and second enum configuration
        /// </summary>
        ///  <param name="context">Context of the asking configuration values</param>
        /// <param name="firstEnum">first enum configuration</param>
        /// <param name="secondEnum">second enum configuration</param>
        /// <returns>list of enum configuration values of second enum dependencies</returns>
        Dictionary<string, List<string>> GetEnumDependency(string context, IConfigObject firstEnum, IConfigObject secondEnum);
    }
}
