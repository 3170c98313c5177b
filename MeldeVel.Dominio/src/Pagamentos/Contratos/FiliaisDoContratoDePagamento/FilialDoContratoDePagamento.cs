/*
 * Links a payment contract to a branch, naming its debit, credit and transitory accounts and an
 * observation, with Transitoria as a separate flag.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento
{
    public class FilialDoContratoDePagamento
    {
        public int Codigo { get; set; }
        public string ObservacaoLcm { get; set; }
        public int FilialId { get; set; }
        public string FilialNome { get; set; }
        public string ContaDebito { get; set; }
        public string ContaCredito { get; set; }
        public string ContaTransitoria { get; set; }
        public int ContratoId { get; set; }
        public bool Transitoria { get; set; }
    }
}
