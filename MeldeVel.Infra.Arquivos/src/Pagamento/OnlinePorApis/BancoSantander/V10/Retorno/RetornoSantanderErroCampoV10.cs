namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// One error of an error answer: its code, message and the field it refers to.
    /// </summary>
    public class RetornoSantanderErroCampoV10
    {
        public string _code { get; set; }
        public string _message { get; set; }
        public string _field { get; set; }
    }
}
