using System.Xml.Serialization;

namespace GARDENOR.Shared.Import
{
    /// <summary>
    /// One computer of an XML import or export file (a RECORD element).
    /// </summary>
    [XmlType("RECORD")]
    public class GTImportCmp
    {
        public string COMPUTERNAME { get; set; }

        public string COMPUTERGROUP { get; set; }

        public string DESCRIPTION { get; set; }

        /// <summary>
        /// Access group names separated by ';'.
        /// </summary>
        public string ROLES { get; set; }
    }
}
