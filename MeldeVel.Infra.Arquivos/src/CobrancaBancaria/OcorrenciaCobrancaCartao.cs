namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Card data of a slip paid by card through a payment link; ValidadeCartao is MM/yy.
    /// </summary>
    public class OcorrenciaCobrancaCartao
    {
        public string NumeroDoCartao { get; set; }
        public string Comprovante { get; set; }
        public string ValidadeCartao { get; set; }
        public string Bandeira { get; set; }
        public decimal ValorTotalTransacao { get; set; }
        public int Parcelas { get; set; }
        public int IdMetodoPagamentoCartao { get; set; }
    }
}
