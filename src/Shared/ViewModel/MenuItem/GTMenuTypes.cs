namespace Shared.ViewModel.MenuItem
{
    /// <summary>
    /// The entries of the configurator's main menu. A menu item belongs to an entry when its
    /// Caption equals the entry's Caption; the admin view model finds its items that way.
    /// </summary>
    public sealed class GTMenuTypes
    {
        public static readonly GTMenuTypes Main = new GTMenuTypes("Main");
        public static readonly GTMenuTypes Save = new GTMenuTypes("Save");
        public static readonly GTMenuTypes ViewConfig = new GTMenuTypes("ViewConfig");
        public static readonly GTMenuTypes SearchConfig = new GTMenuTypes("SearchConfig");
        public static readonly GTMenuTypes Weights = new GTMenuTypes("Weights");
        public static readonly GTMenuTypes Log = new GTMenuTypes("Log");
        public static readonly GTMenuTypes ComputerGroup = new GTMenuTypes("ComputerGroup");
        public static readonly GTMenuTypes DbUpdate = new GTMenuTypes("DbUpdate");
        public static readonly GTMenuTypes Authentication = new GTMenuTypes("Authentication");
        public static readonly GTMenuTypes SchedMessage = new GTMenuTypes("SchedMessage");
        public static readonly GTMenuTypes Users = new GTMenuTypes("Users");
        public static readonly GTMenuTypes OpenOther = new GTMenuTypes("OpenOther");
        public static readonly GTMenuTypes License = new GTMenuTypes("License");

        private GTMenuTypes(string caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// The caption that identifies the entry's menu items.
        /// </summary>
        public string Caption { get; }

        public override string ToString() => Caption;
    }
}
