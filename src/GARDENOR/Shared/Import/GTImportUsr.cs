using System.Xml.Serialization;

namespace GARDENOR.Shared.Import
{
    /// <summary>
    /// One user of an XML import or export file (a RECORD element).
    /// </summary>
    [XmlType("RECORD")]
    public class GTImportUsr
    {
        public string USERNAME { get; set; }

        public string USERGROUP { get; set; }

        public string ALIAS { get; set; }

        public string ALIASLONG { get; set; }

        public string ALIASSHORT { get; set; }

        public string DESCRIPTION { get; set; }

        public string EMAIL { get; set; }

        /// <summary>
        /// Access group names separated by ';'.
        /// </summary>
        public string ROLES { get; set; }
    }
}
