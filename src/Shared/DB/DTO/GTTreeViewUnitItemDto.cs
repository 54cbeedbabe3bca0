namespace Shared.DB.DTO
{
    /// <summary>
    /// A unit as a node of the organisation tree: the row of the unit aggregation (IntId), the
    /// aggregation row of its parent (AncestorId, zero or below for a root) and the unit itself.
    /// </summary>
    public class GTTreeViewUnitItemDto
    {
        public long IntId { get; set; }

        public long AncestorId { get; set; }

        public GTUnitDto Unit { get; set; }
    }
}
