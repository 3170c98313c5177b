namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// An error answer; Codigo is the HTTP status of the answer.
    /// </summary>
    public class RetornoErroFitBankV10 : RetornoFitBankV10
    {
        public string Codigo { get; set; }
    }
}
