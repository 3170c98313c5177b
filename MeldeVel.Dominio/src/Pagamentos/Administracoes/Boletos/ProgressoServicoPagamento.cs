/*
 * Progress report of the payment service: a message and two integer counters.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class ProgressoServicoPagamento
    {
        public string Mensagem { get; set; }
        public int Progresso { get; set; }
        public int QuantidadeProgresso { get; set; }
    }
}
