namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// The order a filtered list comes back in: slips by due date, SAP documents by document date.
    /// </summary>
    public enum TipoOrdenacaoEnum
    {
        Nenhum,
        Crescente,
        Decrescente,
        CrescenteDaDataDoDocumento,
        DecrescenteDaDataDoDocumento,
        Cedentes,
        Documento,
        VencimentoDoDocumento
    }
}
