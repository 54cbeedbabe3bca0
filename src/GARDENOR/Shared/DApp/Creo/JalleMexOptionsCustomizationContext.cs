namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// What the gardenor_* lines of a configuration file say about it (JalleMexOptionsBuilderUtil):
    /// how it is shown and chosen, and the licences it needs.
    /// </summary>
    public class JalleMexOptionsCustomizationContext
    {
        public string DisplayName { get; set; }

        public string SelectionName { get; set; }

        public bool DefaultSelection { get; set; }

        public bool IsSelectable { get; set; }

        public string Description { get; set; }

        public string AutoActivateBaseLic { get; set; }

        public string IsReadOnlyBaseLic { get; set; }

        public string RequiresBaseLic { get; set; }

        public string LicDisplayName { get; set; }

        public string LicString { get; set; }

        public bool HasLicenses { get; set; }

        /// <summary>
        /// The position among the selectable files; without one the file sorts after all others.
        /// </summary>
        public int Position { get; set; } = int.MaxValue;

        public bool HasChooseKeys { get; set; }

        public bool IsDisabled { get; set; }
    }
}
