// The metadata of the central API (CAPI) that describes the models for it; nothing in this
// program reads it.
namespace Database.Model.Templates.System
{
    /// <summary>
    /// A marker only, placed on classes, with no data.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class)]
    public sealed class GTCAPIModelAttribute : global::System.Attribute
    {
    }

    /// <summary>
    /// All members are optional named arguments, so an unset one stays null or false.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class)]
    public sealed class GTCAPIClassConfigurationsAttribute : global::System.Attribute
    {
        public string PresentationName { get; set; }
        public string TableName { get; set; }
        public string SummaryField { get; set; }
        public string DisplayField { get; set; }
        public string OrderByField { get; set; }
        public string WhereClause { get; set; }
        public bool HasAudit { get; set; }
        public bool HasMetadata { get; set; }
        public bool HasVersion { get; set; }
        public bool IsSystem { get; set; }
        public bool IsGTC { get; set; }
        public bool IsHierachical { get; set; }
        public string[] ImportKeys { get; set; }
    }

    [global::System.AttributeUsage(global::System.AttributeTargets.Property)]
    public sealed class GTCAPIAttribute : global::System.Attribute
    {
        /// <summary>
        /// MappedPath is the only required value and cannot change after construction.
        /// </summary>
        public GTCAPIAttribute(string mappedPath)
        {
            MappedPath = mappedPath;
        }

        public string MappedPath { get; }
        public string PresentationName { get; set; }
        public string TableAlias { get; set; }
        public EnumModelAssociationType ModelAssociationType { get; set; }
        public bool IsLazyLoading { get; set; }
        public bool IsMandatory { get; set; }
        public EnumFilterOperand FilterOperand { get; set; }
    }

    public static class MappedProperties
    {
        /// <summary>
        /// A const, so it can be used in attribute arguments, which accept only constants.
        /// </summary>
        public const string MainTable = "MainTable";
    }

    public enum EnumModelAssociationType
    {
        /// <summary>
        /// None is 0, the value ModelAssociationType has when it is not given.
        /// </summary>
        None,
        FK
    }

    public enum EnumFilterOperand
    {
        /// <summary>
        /// eq is 0 and the only member, so FilterOperand always reads eq.
        /// </summary>
        eq
    }
}
