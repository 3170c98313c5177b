/*
 * Plain code and description pair for a payment status.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public class StatusDoPagamento
    {
        public short Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
