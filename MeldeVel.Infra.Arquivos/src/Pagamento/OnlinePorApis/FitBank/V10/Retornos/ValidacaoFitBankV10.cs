namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// One validation message of an answer: the field or rule and its text.
    /// </summary>
    public class ValidacaoFitBankV10
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
