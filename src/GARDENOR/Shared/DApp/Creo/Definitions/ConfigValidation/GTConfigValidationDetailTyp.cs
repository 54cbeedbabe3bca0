/*
 * Three enums for config validation: the result of a key or value check, where a detail lives, and
 * which file or batch it concerns. The values are implicit, counted from zero.
 */
namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation
{
    public enum GTConfigValidationResult
    {
        Ok,
        KeyNotFound,
        ValueNotFound
    }

    public enum GTDetailLocation
    {
        Standard,
        Unit,
        Project,
        User,
        // ReSharper disable once InconsistentNaming
        UserServer
    }

    public enum GTDetailType
    {
        ConfigPro,
        ConfigSup,
        PreStartBatch,
        StartBatch,
        StopBatch,
        EnvironmentSetting
    }
}
