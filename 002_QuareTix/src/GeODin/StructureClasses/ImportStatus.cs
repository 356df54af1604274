namespace QuareTix.GeODin.StructureClasses
{
    /// <summary>
    /// Values from 0 in declaration order.
    /// </summary>
    public enum ImportStatus
    {
        New,
        Changed,
        Deleted,
        Unchanged
    }
}
