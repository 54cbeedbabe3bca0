/*
 * Message kinds with explicit values 0 to 7; None is 0, the enum default.
 */
namespace Shared.Const
{
    public enum GTShowMessageConst
    {
        None = 0,
        ConstMode = 1,
        CreoLicAnalyze = 2,
        Project = 3,
        Sync = 4,
        Upgrade = 5,
        CreateLocalCopy = 6,
        RestartLocal = 7
    }
}
