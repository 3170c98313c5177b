namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    /// <summary>
    /// Código da multa (m001)
    /// </summary>
    public enum EnumDdaCodigoMultaGenerico
    {
        /// <summary>
        /// Zero is the default, so an unset value reads as not defined.
        /// </summary>
        IndicaValorNaoDefinido = 0,
        IndicaValorFixo = 1,
        IndicaPercentual = 2
    }
}
