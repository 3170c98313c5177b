using System;

namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// Date and time as the database server sees them.
    /// </summary>
    public interface IDataDoServidor
    {
        DateTime DataAgora();
    }
}
