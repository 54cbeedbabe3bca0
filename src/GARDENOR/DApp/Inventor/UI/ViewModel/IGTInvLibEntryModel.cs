/*
 * View model for Inventor library entries: load all of them for an id, a usage type and a library
 * type, then save or delete by long id. Find takes a string id instead.
 */
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;
using App_Inventor.DApp.Inventor.Enums;

namespace GARDENOR.DApp.Inventor.UI.ViewModel
{
    public interface IGTInvLibEntryModel
    {
        IGTInvLibDto Find(string id);

        void LoadAllLibraries(long id, GTUsageType usageType, GTInvLibType libType);

        void OnDelete(long id);

        IGTInvLibDto OnSave(long id, GTUsageType usageType, GTInvLibType libType);
    }
}
