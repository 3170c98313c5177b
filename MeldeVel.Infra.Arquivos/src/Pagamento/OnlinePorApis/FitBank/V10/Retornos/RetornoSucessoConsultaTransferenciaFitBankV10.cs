namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to the query of a transfer.
    /// </summary>
    public class RetornoSucessoConsultaTransferenciaFitBankV10 : RetornoFitBankV10
    {
        public PagamentoConsultadoFitBankV10 Transf { get; set; }
    }
}
