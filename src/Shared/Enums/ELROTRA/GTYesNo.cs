using System.ComponentModel;

using Shared.Enums.Attributes;

namespace Shared.Enums.ELROTRA
{
    /// <summary>
    /// Represents a tri-state value that indicates whether an option is set to Yes, No, or inherits its value
    /// from a parent context.
    /// </summary>
    /// <remarks>Use this enumeration when you need to distinguish between explicit Yes or No values and a
    /// third state where the value is determined by a broader or parent setting. This is useful in scenarios such as
    /// configuration inheritance or optional property settings, where an item may not have its own value and should
    /// defer to a higher-level configuration.</remarks>
    [DefaultValue(Inherit)]
    public enum GTYesNo
    {
        /// <summary>
        /// Represents the inherited value, indicating that the setting should follow the configuration specified
        /// at a higher level.
        /// </summary>
        [GTDisplayName("")]
        Inherit = 2,

        /// <summary>
        /// Represents the 'Yes' response. Use this value to indicate affirmation in decision-making scenarios.
        /// </summary>
        [GTDisplayName("Global_Yes")]
        Yes = 1,

        /// <summary>
        /// Represents the 'No' option. Use this value to indicate a negative response in scenarios involving binary
        /// choices.
        /// </summary>
        [GTDisplayName("Global_No")]
        No = 0,

        /// <summary>
        /// Not determined yet: neither Yes nor No has been found out.
        /// </summary>
        [GTDisplayName("")]
        NotFilled = 3,
    }
}
