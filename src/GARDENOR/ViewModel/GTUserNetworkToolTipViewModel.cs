/*
 * Holds four user network setting tooltips and fills the one named by a property, found by
 * reflection. Global settings are filled from a new GTTblSystemEnv; group settings use the
 * database system environment with id 1.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Model;

namespace GARDENOR.ViewModel;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public class GTUserNetworkToolTipViewModel : GTAbstractToolTipViewModel
{
    public GTAdminParameterToolTip Connect { get; set; } = new();
    public GTAdminParameterToolTip ValueTip { get; set; } = new();
    public GTAdminParameterToolTip Reconnect { get; set; } = new();
    public GTAdminParameterToolTip UserServer { get; set; } = new();


    internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
    {
        // Any exception is swallowed, so a failed tooltip never reaches the caller.
        try
        {
            // A name that matches no property, or a property of another type, yields null and
            // nothing changes.
            var tooltip = GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
            if (tooltip == null) return;
            // Clearing first keeps an earlier call's text from showing if generation fails
            // partway.
            tooltip.SetTitle("");
            tooltip.SetDefaultValue(string.Empty, string.Empty);
            if (isGlobal)
                GenerateGlobal(tooltip, propertyName, projectValue, new GTTblSystemEnv());
            else
                GenerateGroup(tooltip, propertyName, projectValue);
        }
        catch
        {
            // ignored
        }
    }

    internal override GTAdminParameterToolTip GetToolTip(string propertyName)
    {
        return GetToolTip(this, propertyName);
    }

    private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
    {
        GenerateGroup(tooltip, propertyName, projectValue,
            GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L), false);
    }
}
