/*
 * Holds one occurrence from a payment order return, with no behaviour of its own. Three members
 * are views over others: DataPagamento and RetornoDeOrdemDePagamentoId read and write Data and
 * RetornoPagamento_Id, and NrBoleto mirrors Boleto, so each pair always shows one value. The other
 * codes, amounts and description texts are independent, so a description does not follow a change
 * to its code.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public class OcorrenciaDoRetornoDeOrdemDePagamento
    {
        public string FormaDePagamentoDescricao { get; set; }
        public decimal Juros { get; set; }
        public decimal Multa { get; set; }
        public decimal OutrasTaxas { get; set; }
        public string CodigoDoBanco { get; set; }
        /// <summary>
        /// Alias of Data: setting DataPagamento changes Data too, and the reverse.
        /// </summary>
        public DateTime DataPagamento { get => Data; set => Data = value; }
        public decimal Desconto { get; set; }
        public string FilialDescricao { get; set; }
        public short FormaDePagamento { get; set; }
        public int LancamentoContabilTransitoria { get; set; }
        /// <summary>
        /// Widens Boleto to long; it is never null despite the nullable type, and an unset Boleto
        /// gives 0.
        /// </summary>
        public long? NrBoleto => Boleto;
        public string ContratoDestinoDescricao { get; set; }
        public string ContratoOrigemDescricao { get; set; }
        /// <summary>
        /// Alias of RetornoPagamento_Id; both names read and write the same value.
        /// </summary>
        public int RetornoDeOrdemDePagamentoId { get => RetornoPagamento_Id; set => RetornoPagamento_Id = value; }
        public string SituacaoDescricao { get; set; }
        public string StatusDescricao { get; set; }
        public string TipoDePagamentoDescricao { get; set; }
        public string AutenticacaoDoPagamento { get; set; }
        public int Boleto { get; set; }
        public int Codigo { get; set; }
        /// <summary>
        /// Nullable, unlike the branch and payment codes, so an occurrence can carry no payable.
        /// </summary>
        public int? CodigoContasAPagar { get; set; }
        public int CodigoDaFilial { get; set; }
        public int CodigoDoPagamento { get; set; }
        public int ContratoDestino { get; set; }
        public int ContratoOrigem { get; set; }
        public DateTime Data { get; set; }
        public DateTime? DataRealVencimento { get; set; }
        public string DescricaoDaOcorrencia { get; set; }
        public string Documento { get; set; }
        public bool Identificado { get; set; }
        public int IofDeDesconto { get; set; }
        public decimal JurosDeDesconto { get; set; }
        public string LogDoProcessamento { get; set; }
        public string NossoNumero { get; set; }
        public string NrTransferencia { get; set; }
        public int NumeroDoBoleto { get; set; }
        public string Observacao { get; set; }
        public string Ocorrencia { get; set; }
        public bool Pago { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public int RetornoPagamento_Id { get; set; }
        /// <summary>
        /// Situacao and Status are raw integers; SituacaoDescricao and StatusDescricao are separate
        /// text and are not derived from them.
        /// </summary>
        public int Situacao { get; set; }
        public int Status { get; set; }
        public decimal TaxaBancaria { get; set; }
        public int TecId { get; set; }
        public string TipoDePagamento { get; set; }
        public string TipoDePagamentoAnterior { get; set; }
        public bool Validado { get; set; }
        public decimal ValorLancamento { get; set; }
        public decimal ValorPago { get; set; }
        public bool Manual { get; set; }
        public bool ParcelaFechada { get; set; }
        public string Nome { get; set; }
        public int SerialDaNf { get; set; }
        public string TipoDoDocumento { get; set; }
        public int ParcelasAgrupadas { get; set; }
        public int Agencia { get; set; }
        public int CodigoCedente { get; set; }
        public string Carteira { get; set; }
        public int ContaBancaria { get; set; }
        public int LancamentoAgrupadoId { get; set; }
    }
}
