namespace QuareTix.GeODin.StructureClasses
{
    /// <summary>
    /// Values from 0 in declaration order. The reader's and the writer's names stand for the same
    /// states: a field or record that is already written counts as unchanged.
    /// </summary>
    public enum ImportStatus
    {
        New,
        Changed,
        Deleted,
        Unchanged,
        ImportStatusMissingInProject,
        ImportStatusNew = New,
        ImportStatusModified = Changed,
        ImportStatusNoAction = Unchanged,
        NEW = New,
        UPDATE = Changed,
        DELETE = Deleted,
        IMPORTED = Unchanged
    }
}
