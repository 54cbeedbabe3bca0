/*
 * Builds the tooltip content for the project creation wizard's parameters. Each settable property
 * starts with its own GTAdminParameterToolTip made from a GTStrings.Localize caption, an empty
 * second text, the "folder" icon and the default icon border thickness.
 */
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using System;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoProjectToolTipViewModel : Shared.ViewModel.GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Each caption passes GTStrings.Localize a project_creation_wizard key and a literal text,
        /// and every property gives String.Empty as the second constructor argument.
        /// </summary>
        public GTAdminParameterToolTip AppType { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.app_type", "Тип приложения (Creo Parametric , Elementfannuer и т.д.)"), String.Empty,
             "folder", GTAdminParameterToolTip.IconBorderThickness.Default);

        public GTAdminParameterToolTip ApplProjectDir { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.appl_project_dir", "Папка для хранения файлов проекта для прикладных программ"), String.Empty,
             "folder", GTAdminParameterToolTip.IconBorderThickness.Default);

        /// <summary>
        /// All six tooltips use the same "folder" icon, so changing one icon means editing that
        /// initializer alone.
        /// </summary>
        public GTAdminParameterToolTip Comment { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.comment", "Комментарий"), String.Empty,
             "folder", GTAdminParameterToolTip.IconBorderThickness.Default);

        /// <summary>
        /// The public setter lets callers replace the tooltip after construction; the initializer
        /// only supplies the starting instance.
        /// </summary>
        public GTAdminParameterToolTip CreoAgentHome { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.creo_agent_home", "Папка программы WGCreoAgent"), String.Empty,
            "folder", GTAdminParameterToolTip.IconBorderThickness.Default);

        public GTAdminParameterToolTip DataDir { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.data_dir", "Имя папки для хранения файлов и папок проекта"), String.Empty,
             "folder", GTAdminParameterToolTip.IconBorderThickness.Default);

        /// <summary>
        /// This is the last wizard tooltip here, built the same way as the others.
        /// </summary>
        public GTAdminParameterToolTip DefaultBorrowDuration { get; set; } = new GTAdminParameterToolTip(GTStrings.Localize("project_creation_wizard.default_borrow_duration", "Подпись (сертификат для OpenSSL)"), String.Empty,
             "folder", GTAdminParameterToolTip.IconBorderThickness.Default);
    }
}
