namespace GARDENOR.ViewModel
{
    /// <summary>
    ///     View model for unit item type
    /// </summary>
    public enum GTChildUnitType
    {
        /// <summary>
        ///     Unit item
        /// </summary>
        [global::Shared.Enums.Attributes.GTDisplayName("MultiUnit_TypeUnit")]
        Unit = 0,

        /// <summary>
        ///     Type item
        /// </summary>
        [global::Shared.Enums.Attributes.GTDisplayName("MultiUnit_TypeType")]
        Type = 1
    }
}
