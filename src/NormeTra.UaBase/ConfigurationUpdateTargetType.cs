/*
 * One part of a configuration to update.
 */
namespace NormeTra.UaBase
{
    public class ConfigurationUpdateTargetType
    {
        public string Path { get; set; }

        public ConfigurationUpdateType UpdateType { get; set; }
    }
}
