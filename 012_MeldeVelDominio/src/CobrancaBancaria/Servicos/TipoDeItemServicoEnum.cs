namespace MeldeVel.Dominio.CobrancaBancaria.Servicos
{
    /// <summary>
    /// Kind of a SAP document: of items or of services.
    /// </summary>
    public enum TipoDeItemServicoEnum
    {
        Item = 0,
        Servico = 1
    }
}
