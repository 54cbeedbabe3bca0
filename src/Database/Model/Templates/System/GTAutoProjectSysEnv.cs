/*
 * Declares a persisted model tying a standard system environment to a system environment id, with
 * attributes that set its table mapping, audit, metadata, versioning, import keys and a row
 * filter. Each property is a plain field-backed accessor; the attributes hold the mapping rules.
 */
namespace Database.Model.Templates.System
{

    /// <summary>
    /// The WhereClause is built with nameof, so renaming SystemEnvId keeps the filter in step; it
    /// yields "SystemEnvId &gt; 0", so a row with id 0 is excluded. Import matches records on both
    /// keys together.
    /// </summary>
    [GTCAPIModel]
    [GTCAPIClassConfigurations
    (
        PresentationName = "GT Auto Project System Envs",
        TableName = "GTAutoProjectSysEnvs",
        HasAudit = true,
        HasMetadata = true,
        HasVersion = true,
        SummaryField = nameof(StandardSystemEnvs),
        DisplayField = nameof(StandardSystemEnvs),
        OrderByField = "OrderNumber",
        ImportKeys = new string[] { nameof(StandardSystemEnvs), nameof(SystemEnvId) },
        IsSystem = false,
        IsGTC = true,
        IsHierachical = false,
        WhereClause = $"{nameof(SystemEnvId)} > 0"
    )]
    public class GTAutoProjectSysEnv : IGTAutoProjectSystemEnvs
    {
        private long id;
        [GTCAPIAttribute
        (
            "IGTAutoProjectSystemEnvs.Id",
            PresentationName = "ID",
            TableAlias = MappedProperties.MainTable
        )]
        public long Id { get => id; set { id = value; } }


        private IGTStandardSystemEnvs standardSystemEnvs;
        // A mandatory foreign-key association that loads lazily and filters by equality.
        [GTCAPIAttribute
        (
            "IGTAutoProjectSystemEnvs.StandardSystemEnvs",
            PresentationName = "Standard System Envs",
            ModelAssociationType = EnumModelAssociationType.FK,
            IsLazyLoading = true,
            TableAlias = MappedProperties.MainTable,
            IsMandatory = true,
            FilterOperand = EnumFilterOperand.eq
        )]
        public IGTStandardSystemEnvs StandardSystemEnvs { get => standardSystemEnvs; set => standardSystemEnvs = value; }


        private long systemEnvId;
        // Must be positive for the row to pass the class WhereClause.
        [GTCAPIAttribute
        (
            "IGTAutoProjectSystemEnvs.SystemEnvId",
            PresentationName = "System EnvId",
            TableAlias = MappedProperties.MainTable,
            IsMandatory = true,
            FilterOperand = EnumFilterOperand.eq
        )]
        public long SystemEnvId { get => systemEnvId; set => systemEnvId = value; }

        #region SetToDefault

        // Returns this same instance unchanged, so no defaults are applied and calls can be
        // chained.
        public IGTAutoProjectSystemEnvs SetToDefault()
        {
            return this;
        }
        #endregion SetToDefault
    }
}
