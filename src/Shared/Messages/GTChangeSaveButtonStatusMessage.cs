namespace Shared.Messages
{
    /// <summary>
    /// Enables or disables the save button.
    /// </summary>
    public class GTChangeSaveButtonStatusMessage
    {
        public GTChangeSaveButtonStatusMessage(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsActive { get; }
    }
}
