namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// State of a child record held in memory with its parent: loaded from the database, or
    /// added, changed or removed since, so that the parent's service writes only what changed.
    /// </summary>
    public enum EnumStateRecord
    {
        eDatabase,
        eAdd,
        eUpdate,
        eRemove
    }
}
