using System.Threading;
using System.Windows;
using GARDENOR;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using AppStatus = Shared.AppStatus;

namespace AutoProjectApp.DApp;

/// <summary>
///     УИ генератор для приложений, которые сделаны по "сценарию"
///     Например порфторий это генератор который создает следующие представления:
///     Например, 
///     * INFO - вью, которое отображает инфо о заказе, контроль инфо, разбраковщик
///     * CUSTOMVIEW - вью соответствующего приложения например слотер машин, реализация строчек
///     * ADMIN - AUTOADMIN вью которое состоит из анкоров и соответствующих вью на основе ANCHOR
/// </summary>
public abstract class GTGenericAppUiCreator<Csd, Inf, M> : IGTAppUiCreator
    where Csd : UIElement
    where Inf : UIElement
    where M : GTAppViewModel
{
    protected readonly M Model;

    protected GTGenericAppUiCreator(M model)
    {
        Model = model;
    }

    private UIElement _admUi;
    private UIElement _cui;
    public UIElement AdmUi { get => CreateAdminUi(); protected set => _admUi = value; }
    /// <summary>
    /// Built once and cached, but when InitCustomView returns null in admin mode nothing is cached,
    /// so every read calls it again.
    /// </summary>
    public UIElement Cui { get => _cui ?? (_cui = (UIElement)InitCustomView()); private set => _cui = value; }
    public UIElement CreateInfoUi(object model)
    {
        // Inf needs a public constructor taking M, and a model of another type throws
        // InvalidCastException.
        return (Inf)System.Activator.CreateInstance(typeof(Inf), (M)model);
    }

    protected virtual UIElement CreateAdminUi()
    {
        return _admUi ?? (_admUi = new GTGenericAdminControl());
    }

    protected virtual Csd InitCustomView()
    {
        // Admin mode has no custom view, so null is returned.
        if(GTGlobals.AppStatus.Contains(AppStatus.GTAppStates.Admin)) return default;
        
        if (Model == null)
        {
            throw new System.InvalidOperationException("Model is not set.");
        }
        return (Csd)System.Activator.CreateInstance(typeof(Csd),Model);
    }
}
