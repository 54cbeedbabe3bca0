namespace Shared.DApp.Generic
{
    /// <summary>
    /// creates a project based on the given template
    /// </summary>
    public interface IJalleMexCreator
    {
        /// <summary>
        /// tpl is an untyped template object; the implementation decides which types it accepts.
        /// </summary>
        IGTGenericProject Copy(object tpl);
        void CreateNew(JalleMexGroup group);
    }
}
