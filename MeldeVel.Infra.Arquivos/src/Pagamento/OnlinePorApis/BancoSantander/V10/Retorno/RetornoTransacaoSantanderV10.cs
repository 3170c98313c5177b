namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander.V10.Retorno
{
    /// <summary>
    /// The bank's transaction of a payment: its code, and for Pix the end-to-end id.
    /// </summary>
    public class RetornoTransacaoSantanderV10
    {
        public string code { get; set; }
        public string endToEnd { get; set; }
    }
}
