/*
 * Entity classes with auto-properties that mirror tables created by GTBaseMigration, using
 * data-annotation attributes. Key marks each Id, and StringLength caps the annotated text
 * properties at 255. Only GTCreoPrjAnalysis and GTTblReadMessage name their table through a Table
 * attribute.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GARDENOR.Shared.Config.Model;

[Table("TblCreoPrjAnalysis")]
public class GTCreoPrjAnalysis
{
    public int CountMapKeys { get; set; }
    public int CountToolKits { get; set; }
    [Key] public long Id { get; set; }
    public long Length { get; set; }
    [StringLength(255)] public string Path { get; set; }
    [StringLength(255)] public string Time { get; set; }
}


/// <summary>
/// Has no Table attribute; its name matches the GTProtkDatEntries table.
/// </summary>
public class GTProtkDatEntries
{
    public long AnalysisId { get; set; }
    [StringLength(255)] public string Entry { get; set; }
    [Key] public long Id { get; set; }
}


/// <summary>
/// Has no Table attribute, and its text properties carry no StringLength limit.
/// </summary>
public class GTLdapResponses
{
    public string Dn { get; set; }
    public string GroupName { get; set; }
    [Key] public long Id { get; set; }
}


/// <summary>
/// Has no Table attribute; its name matches the GTTblLastUnits table.
/// </summary>
public class GTTblLastUnits
{
    [Key] public long Id { get; set; }
    public long Level { get; set; }
    public string Name { get; set; }
    public long UnitId { get; set; }
}



/// <summary>
/// Has no Table attribute; its name matches the GTTblProjectStarts table.
/// </summary>
public class GTTblProjectStarts
{
    public long Count { get; set; }
    [Key] public long Id { get; set; }
    public long LastStartTime { get; set; }
    public long Pid { get; set; }
}


[Table("GTTblReadMessage")]
public class GTTblReadMessage
{
    [Key] public long Id { get; set; }
    public string LastChanged { get; set; }
    public long Length { get; set; }
    public string MessagePath { get; set; }
    public string MessengerName { get; set; }
    public string TimeRead { get; set; }
}
