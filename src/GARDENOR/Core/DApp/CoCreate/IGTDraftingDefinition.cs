/*
 * Same members as the CedDrafting interface of this name, on CoCreate's base.
 */
namespace GARDENOR.Core.DApp.CoCreate
{
    public interface IGTDraftingDefinition : IGTCoCreateDefinition
    {
        string Path { get; set; }

        string SoftwareVersion { get; set; }

        string Title { get; set; }
    }
}
