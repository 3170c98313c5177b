/*
 * Holds one transfer of money back to a customer as a plain object with no storage mapping,
 * together with its instalments in Parcelas and its occurrences in Ocorrencias. Several codes are
 * kept twice: an int that holds the value and an enum property that only casts it both ways.
 * StatusEnum, SituacaoEnum and TiposDeTransferenciaEnum read and write Status, Situacao and
 * TipoDeTransfrencia, and TipoDePagamentoBanco is a second name for FormaDePagamentoBanco. Setting
 * either side of a pair changes the other at once, because the view has no field of its own behind
 * it.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public class TransferenciaParaCliente
    {
        public int? CodigoTransferenciaSap { get; set; }
        public string ChavePix { get; set; }
        public int? ItemDeFormulario { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        public int TipoConta { get; set; }
        /// <summary>
        /// Independent of the int TipoConta above; nothing in this class keeps the two in step.
        /// </summary>
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum TipoContaFornecedor { get; set; }
        public string TxIdPix { get; set; }
        public string AutenticacaoDoPagamento { get; set; }
        public string NossoNumeroBanco { get; set; }
        /// <summary>
        /// Instalments repaid by this transfer; null unless the caller fills it, as no initializer
        /// is given.
        /// </summary>
        public List<TransferenciaParaClienteParcela> Parcelas { get; set; }
        /// <summary>
        /// Casts Status both ways without a range check, so an int that is not a member of the enum
        /// reads back as an unnamed enum value rather than failing.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus StatusEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoStatus)Status; set => Status = (int)value; }
        public DateTime DataLancamento { get; set; }
        public string CodigoCliente { get; set; }
        public int ContratoOrigem { get; set; }
        public DateTime? DataCriacaoPagamento { get; set; }
        public DateTime? DataDoPagamento { get; set; }
        public DateTime DataTransferencia { get; set; }
        public string FavorecidoAgencia { get; set; }
        public string FavorecidoBanco { get; set; }
        public string FavorecidoConta { get; set; }
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoUf { get; set; }
        public string FavorecidoInscricao { get; set; }
        public string FavorecidoNome { get; set; }
        public int FavorecidoTipoInscricao { get; set; }
        public string Finalidade { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        /// <summary>
        /// Alias with no storage of its own: writing 7 here makes FormaDePagamentoBanco 7, so
        /// copying both properties from another object writes the same value twice.
        /// </summary>
        public int TipoDePagamentoBanco { get => FormaDePagamentoBanco; set => FormaDePagamentoBanco = value; }
        public int Id { get; set; }
        public string NomeCliente { get; set; }
        public string NrTransferencia { get; set; }
        public string Observacao { get; set; }
        public int QuantidadeAssinaturas { get; set; }
        /// <summary>
        /// Like Parcelas, null until the caller fills it.
        /// </summary>
        public List<MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias.OcorrenciasDoPagamento> Ocorrencias { get; set; }
        public string ProtocoloPagamentoOnline { get; set; }
        public string SacadoBancoAgencia { get; set; }
        public string SacadoBancoCodigo { get; set; }
        public string SacadoBancoConta { get; set; }
        public string SacadoBancoNome { get; set; }
        public string SacadoBancoPais { get; set; }
        public int Situacao { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao SituacaoEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.BoletoSituacao)Situacao; set => Situacao = (int)value; }
        public int Status { get; set; }
        public int TipoDeTransfrencia { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum TiposDeTransferenciaEnum { get => (MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum)TipoDeTransfrencia; set => TipoDeTransfrencia = (int)value; }
        public string Usuario { get; set; }
        public decimal ValorDaTransferencia { get; set; }
        // Captions for the screens, filled by PreencherCombos; not stored.
        public string ContratoOrigemCombo { get; set; }
        public string TipoDePagamentoBancoCombo { get; set; }
        public string SituacaoCombo { get; set; }
        public string StatusCombo { get; set; }
        public string TipoDeTransfrenciaCombo { get; set; }
        public string ValorPorExtenso { get; set; }
    }
}
