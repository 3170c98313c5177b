namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    /// <summary>
    /// Whether a SAP object is read from its document table or from its installments (titles).
    /// </summary>
    public enum TipoDeObjectoEnum
    {
        Normal = 0,
        Titulo = 1
    }
}
