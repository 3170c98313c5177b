namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to the query of a DARF payment.
    /// </summary>
    public class RetornoSucessoConsultaDarfFitBankV10 : RetornoFitBankV10
    {
        public PagamentoConsultadoFitBankV10 DarfNormal { get; set; }
    }
}
