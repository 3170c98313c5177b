namespace MeldeVel.Infra.Arquivos.Bancos.Ocorrencias
{
    /// <summary>
    /// Values are sparse, with Nenhuma at -2 and gaps between the others, so do not iterate over
    /// them as a range.
    /// </summary>
    public enum SituacaoDaOcorrenciaEnum
    {
        Nenhuma = -2,
        Agendado = 3,
        Rejeitado =4,
        Liquidado = 5,
        Cancelado = 6,
        Estorno = 8,
        Antecipado = 9,
        AguardandoLiberacao = 11,
        // 12 stays free: callers cast these values to BoletoSituacao, where 12 is Antecipado.
        ProcessamentoBaixa = 13,
        PagamentoPago = 14
    }
}
