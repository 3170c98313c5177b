namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to the query of a bill (boleto) payment.
    /// </summary>
    public class RetornoSucessoConsultaBoletoFitBankV10 : RetornoFitBankV10
    {
        public PagamentoConsultadoFitBankV10 Boleto { get; set; }
    }
}
