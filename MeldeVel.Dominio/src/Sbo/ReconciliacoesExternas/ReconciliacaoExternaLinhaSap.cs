/*
 * Plain holder that locates one journal line for an external reconciliation by account, partner,
 * statement sequence, transaction and line id.
 */
namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    public class ReconciliacaoExternaLinhaSap
    {
        public string ContaContabil { get; set; }
        public string ParceiroCodigo { get; set; }
        public int SequenciaExtrato { get; set; }
        public int TransacaoId { get; set; }
        public int TransacaoLinhaId { get; set; }
        public string Referencia { get; set; }
    }
}
