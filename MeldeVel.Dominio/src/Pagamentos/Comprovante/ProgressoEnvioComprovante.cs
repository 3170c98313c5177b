/*
 * Reports receipt sending progress as a count against a total, with a message.
 */
namespace MeldeVel.Dominio.Pagamentos.Comprovante
{
    public class ProgressoEnvioComprovante
    {
        public int Progresso { get; set; }
        public int QuantidadeTotal { get; set; }
        public string Mensagem { get; set; }
    }
}
