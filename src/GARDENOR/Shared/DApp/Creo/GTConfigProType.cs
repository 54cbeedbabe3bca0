/*
 * Lists config file kinds with values 0 to 15; the Hidden names add no new values.
 */
namespace GARDENOR.Shared.DApp.Creo
{
    public enum GTConfigProType
    {
        Global,
        Searchmode,
        Project,
        ProjectSearchmode,
        GlobalSup,
        SearchmodeSup,
        ProjectSup,
        ProjectSearchmodeSup,
        User,
        UserSearchmode,
        Unit,
        UnitSearchmode,
        UnitSup,
        UnitSupSearchmode,
        UserFolder,
        SelectableAll,
        /// <summary>
        /// Each Hidden member reuses a Sup value (GlobalHidden equals GlobalSup, 4), so the two
        /// names compare equal and Enum.ToString on 4 may return either one.
        /// </summary>
        GlobalHidden = GlobalSup,
        GlobalSearchmodeHidden = SearchmodeSup,
        ProjectHidden = ProjectSup,
        ProjectSearchmodeHidden = ProjectSearchmodeSup,
        UnitHidden = UnitSup,
        UnitSearchmodeHidden = UnitSupSearchmode
    }
}
