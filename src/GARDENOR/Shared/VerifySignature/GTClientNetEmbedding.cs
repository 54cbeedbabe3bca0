/*
 * Declares internal enums with fixed numeric values for code in this assembly. Members without
 * explicit values count up from zero, or from the previous member's value.
 */
namespace GARDENOR.Shared.VerifySignature
{
    internal enum AllocMethod
    {
        HGlobal,
        CoTaskMem
    }

    internal enum RevocationCheckFlags
    {
        None,
        WholeChain
    }

    internal enum StateAction
    {
        Ignore,
        Verify,
        Close,
        AutoCache,
        AutoCacheFlush
    }

    /// <summary>
    /// Each member is one distinct bit, so values combine with |; for example, RevocationCheckChain
    /// | HashOnly gives 0x240.
    /// </summary>
    internal enum TrustProviderFlags
    {
        UseIE4Trust = 0x00000001,
        NoIE4Chain = 0x00000002,
        NoPolicyUsage = 0x00000004,
        RevocationCheckNone = 0x00000010,
        RevocationCheckEndCert = 0x00000020,
        RevocationCheckChain = 0x00000040,
        RecovationCheckChainExcludeRoot = 0x00000080,
        Safer = 0x00000100,
        HashOnly = 0x00000200,
        UseDefaultOSVerCheck = 0x00000400,
        LifetimeSigning = 0x00000800
    }

    internal enum UiChoice
    {
        All = 1,

        NoUI = 2,

        NoBad = 3,

        NoGood = 4
    }

    internal enum UIContext
    {
        Execute,

        Install
    }

    /// <summary>
    /// File is 1, so Catalog, Blob, Signer and Cert follow as 2 to 5.
    /// </summary>
    internal enum UnionChoice
    {
        File = 1,

        Catalog,

        Blob,

        Signer,

        Cert
    }
}
