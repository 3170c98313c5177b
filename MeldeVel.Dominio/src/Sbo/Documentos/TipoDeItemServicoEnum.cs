namespace MeldeVel.Dominio.Sbo.Documentos
{
    /// <summary>
    /// Type of a SAP document: of items ("I") or of services ("S").
    /// </summary>
    public enum TipoDeItemServicoEnum
    {
        Item = 0,
        Servico = 1
    }
}
