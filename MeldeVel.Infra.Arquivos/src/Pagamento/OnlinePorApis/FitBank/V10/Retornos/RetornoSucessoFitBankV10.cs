namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to a payment sent: the document number the provider gave it, and whether it had
    /// already been sent.
    /// </summary>
    public class RetornoSucessoFitBankV10 : RetornoFitBankV10
    {
        public bool AlreadyExists { get; set; }
        public string DocumentNumber { get; set; }
    }
}
