/*
 * Holds an id, a name and a child unit type as a bindable object; each setter only stores its
 * value in the matching field, with no checks.
 */
using GARDENOR.ViewModel;
using Shared.ViewModel;

namespace GARDENOR.Configurator.ViewModel;

public class GTChildUnit : GTBindableBaseNoValidation
{
    
    #region Data members...

    private long id;
    /// <summary>
    /// Starts null; nothing in this class requires a name to be set.
    /// </summary>
    private string name;
    private GTChildUnitType type;

    #endregion Data members...

    #region Properties...

    public long Id
    {
        get => id;
        set => id = value;
    }

    public string Name
    {
        get => this.name;
        set => this.name = value;
    }

    public GTChildUnitType Type
    {
        get => type;
        set => type = value;
    }

    #endregion Properties...
}
