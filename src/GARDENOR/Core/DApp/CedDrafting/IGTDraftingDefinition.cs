/*
 * Adds a settable Path, SoftwareVersion and Title to the Drafting definition.
 */
namespace GARDENOR.Core.DApp.CedDrafting
{
    public interface IGTDraftingDefinition : IGTCoCreateDefinition
    {
        string Path { get; set; }

        string SoftwareVersion { get; set; }

        string Title { get; set; }
    }
}
