/*
 * Holds one payment order return record as plain values, except StatusId, which is derived from
 * StatusEnum.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public class RetornoDeOrdemDePagamento
    {
        /// <summary>
        /// Kept apart from StatusEnum; this text does not follow status changes.
        /// </summary>
        public string StatusDescricao { get; set; }
        public string ContratoDescricao { get; set; }
        public int AnoMesArquivo { get; set; }
        public int ArquivoCodigo { get; set; }
        public int Codigo { get; set; }
        public string CodigoDaOcorrencia { get; set; }
        public string CodigoDaOcorrenciaDoRetornoDeOrdemDePagamento { get; set; }
        public int CodigoDoContrato { get; set; }
        public int CodigoOrdemDePagamentoManual { get; set; }
        public DateTime DataDeCriacao { get; set; }
        public decimal DebitoDoBanco { get; set; }
        public decimal DebitoDoBancoManual { get; set; }
        public bool DefinirManual { get; set; }
        public string Descricao { get; set; }
        public bool ErroDeProcessamento { get; set; }
        public string HashArquivo { get; set; }
        public int NrTentativaProcessamento { get; set; }
        public MeldeVel.Dominio.Pagamentos.RetornoDePagamento.StatusDoRetornoDeOrdemDePagamento StatusEnum { get; set; }
        /// <summary>
        /// Read-only integer of StatusEnum with no setter, so the status changes only through
        /// StatusEnum; an instance never given a status has StatusEnum at its default 0, so
        /// StatusId is 0.
        /// </summary>
        public int StatusId => (int)StatusEnum;
        public string UsuarioProcesso { get; set; }
    }
}
