namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    /// <summary>
    /// Código do juro de mora (j002)
    /// </summary>
    public enum EnumDdaCodigoJuroMoraGenerico
    {
        /// <summary>
        /// Codes 3 and 4 are monthly and yearly rates; 5 means no interest is charged.
        /// </summary>
        ValorAoDia = 1,
        PercentualAoDia = 2,
        PercentualMes = 3,
        PercentualAno = 4,
        Isento = 5,
        VALOR_POR_ANO = 6,
        PorAtraso = 7,
        PorAtrasoDispensaJuros = 8,
        ApartirData = 9
    }
}
