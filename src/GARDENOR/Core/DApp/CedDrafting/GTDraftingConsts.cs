/*
 * Drafting display and process names; GTCoCreateConsts repeats both values.
 */
namespace GARDENOR.Core.DApp.CedDrafting
{
    public static class GTDraftingConsts
    {
        public const string DraftingName = "Creo Elements/Direct Drafting";
        public const string DraftingProcessName = "me10f";
    }
}
