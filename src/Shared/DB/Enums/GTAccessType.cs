/*
 * Five access kinds with implicit values 0 to 4, starting with Computer.
 */
namespace Shared.DB.Enums
{
    public enum GTAccessType
    {
        Computer,
        User,
        Ldap,
        AuthProvider,
        Unit
    }
}
