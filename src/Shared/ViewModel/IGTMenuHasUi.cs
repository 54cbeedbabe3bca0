namespace Shared.ViewModel
{
    /// <summary>
    /// Defines an interface for components that can provide a UI element for display or interaction.
    /// </summary>
    /// <remarks>Implement this interface if a component needs to expose a UI representation,
    /// such as a window or control. This is useful for decoupling the UI from the underlying logic, allowing the UI to be set or replaced dynamically.</remarks>
    internal interface IGTMenuHasUi
    {
        /// <summary>
        /// This is typed as object, so any window or control can be assigned and replaced at run
        /// time without the interface referencing WPF types.
        /// </summary>
        object Ui { get; set; }
    }
}
