/*
 * Two status values: AdvancedExt at 0 and AutoCheckin at 1.
 */
namespace Shared.DB.Enums
{
    public enum GTGardenorStatus
    {
        AdvancedExt,
        AutoCheckin
    }
}
