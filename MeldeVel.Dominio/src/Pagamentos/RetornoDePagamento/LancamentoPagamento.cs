/*
 * Plain data carrier for a payment posting row, holding integer codes, partner and branch text and
 * a note, with no behaviour. Status is a raw integer and TipoLancamento a raw string, with no
 * typed view or validation here.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public class LancamentoPagamento
    {
        public int Codigo { get; set; }
        public string FilialDescricao { get; set; }
        public int Status { get; set; }
        public string TipoLancamento { get; set; }
        public int CodigoContasPagar { get; set; }
        public int CodigoDaFilial { get; set; }
        public int CodigoParcela { get; set; }
        public int CodigoRetorno { get; set; }
        public int IdLancamentoContabil { get; set; }
        public string NomeParceiro { get; set; }
        public int NumeroDocumento { get; set; }
        public int NumeroPagamento { get; set; }
        public string NumeroParceiro { get; set; }
        public string Observacao { get; set; }
    }
}
