/*
 * Plain record of one payment-process error: a document code, a description, the error and a
 * message text.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class LogErroProcessoPagamento
    {
        public string CodigoDocumento { get; set; }
        public string Descricao { get; set; }
        public string Erro { get; set; }
        public string MensagemErro { get; set; }
    }
}
