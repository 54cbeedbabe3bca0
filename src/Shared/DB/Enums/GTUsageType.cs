/*
 * The values IGTInvLibEntity.UsageType takes, which decide what UsageId refers to.
 */
namespace Shared.DB.Enums
{
    public enum GTUsageType
    {
        SysEnv,
        Project,
        AppTypeEnvs
    }
}
