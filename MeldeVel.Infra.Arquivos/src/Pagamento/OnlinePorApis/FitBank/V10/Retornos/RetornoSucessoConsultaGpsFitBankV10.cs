namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to the query of a GPS payment.
    /// </summary>
    public class RetornoSucessoConsultaGpsFitBankV10 : RetornoFitBankV10
    {
        public PagamentoConsultadoFitBankV10 Gps { get; set; }
    }
}
