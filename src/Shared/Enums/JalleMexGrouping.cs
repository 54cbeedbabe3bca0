using MahApps.Metro.IconPacks;

using Shared.Enums.Attributes;

namespace Shared.Enums
{
    /// <summary>
    /// Represents the different grouping types for projects in the GT project management system.
    /// </summary>
    /// <remarks>Each value in this enumeration corresponds to a specific engineering software application or
    /// planning method, such as Parametric, Simulate, and others. This allows for organized management and
    /// visualization of projects by their respective software categories within the GT project management
    /// system.</remarks>
    public enum JalleMexGrouping
    {
        #region --- Default / Custom ---

        /// <summary>
        /// Represents a custom planning method, indicating that the method is defined by the user rather than being a
        /// predefined system method.
        /// </summary>
        [GTString("")]
        [GTDefaultSortPos(0)]
        Custom = 0,

        /// <summary>
        /// No grouping is chosen: every project is shown.
        /// </summary>
        [GTString("")]
        [GTDefaultSortPos(0)]
        None = -1,

        #endregion --- Default ---

        #region --- Creo Tools ---

        /// <summary>
        /// Represents the Parametric type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/creo7_parametric.png")]
        [GTDefaultSortPos(100)]
        Parametric = 1,

        /// <summary>
        /// Represents the Simulate type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/creo7_simulate.png")]
        [GTDefaultSortPos(102)]
        Simulate = 3,

        /// <summary>
        /// Represents the SolidDesigner type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/SolidDesigner.png")]
        [GTDefaultSortPos(103)]
        DirectModeling = 4,

        /// <summary>
        /// Represents the ME10 type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/me10.png")]
        [GTDefaultSortPos(104)]
        DirectDrafting = 5,

        [GTString("/GARDENOR;component/Resources/Freestyle.png")]
        [GTDefaultSortPos(150)]
        Apps = 6,

        #endregion --- Creo Tools ---

        #region --- Others ---

        /// <summary>
        /// Represents the Inventor tool in the GT project management system.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/Inventor.png")]
        [GTDefaultSortPos(105)]
        Inventor = 10,

        /// <summary>
        /// Represents the SolidWorks software tool used for accessing product data.
        /// </summary>
        /// <remarks>This constant is typically used to identify or configure SolidWorks-related operations
        /// within the application.</remarks>
        [GTString("/GARDENOR;component/Resources/SolidWorks.png")]
        [GTDefaultSortPos(106)]
        SolidWorks = 15,

        /// <summary>
        /// Represents the AutoCAD tool identifier.
        /// </summary>
        /// <remarks>This field is typically used to reference or configure integrations with AutoCAD in
        /// planning workflows.</remarks>
        [GTString("/GARDENOR;component/Resources/AutoCad_ACAD.png")]
        [GTDefaultSortPos(107)]
        AutoCad = 20,

        /// <summary>
        /// Represents the AutoCAD Architecture planning method.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/AutoCad_ACA.png")]
        [GTDefaultSortPos(108)]
        AutoCadArchitecture = 21,

        /// <summary>
        /// Represents the mechanical planning method for AutoCAD.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/AutoCad_ACADM.png")]
        [GTDefaultSortPos(109)]
        AutoCadMechanical = 22,

        /// <summary>
        /// Represents the AutoCAD LT planning method.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/AutoCad_ACADLT.png")]
        [GTDefaultSortPos(110)]
        AutoCadLt = 23,

        /// <summary>
        /// Represents the MathCad tool in the planning method enumeration.
        /// </summary>
        /// <remarks>This member is typically used to specify MathCad as a planning tool within the
        /// application.</remarks>
        [GTString("/GARDENOR;component/Resources/MathCad.png")]
        [GTDefaultSortPos(200)]
        MathCad = 100,

        /// <summary>
        /// Represents the Illustrate type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/Illustrate.png")]
        [GTDefaultSortPos(300)]
        Illustrate = 101,

        /// <summary>
        /// Represents the Schematics type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/Schematics.png")]
        [GTDefaultSortPos(400)]
        Schematics = 104,

        /// <summary>
        /// Represents the KeyShot type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/keyshot.png")]
        [GTDefaultSortPos(500)]
        KeyShot = 105,

        /// <summary>
        /// Represents the DesignX tool in the JalleMexGrouping enumeration.
        /// </summary>
        /// <remarks>This member is typically used to specify DesignX as a planning method within the
        /// application.</remarks>
        [GTString("/GARDENOR;component/Resources/GeoMagicDesignX.png")]
        [GTDefaultSortPos(800)]
        DesignX = 106,

        /// <summary>
        /// Represents the CreoView type in group management.
        /// </summary>
        [GTString("/GARDENOR;component/Resources/creoview.png")]
        [GTDefaultSortPos(600)]
        CreoView = 107,

        #endregion --- Others ---
    }
}
