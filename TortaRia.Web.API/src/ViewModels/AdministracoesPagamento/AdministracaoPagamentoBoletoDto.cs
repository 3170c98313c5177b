/*
 * Gathers one payment slip record into a single flat object: identifiers, dates and amounts, the
 * partner's and beneficiary's bank and address details, bar code and Pix data, validation results
 * and combo display strings. Besides plain auto-properties it holds nested domain objects: the
 * Parcela list, MeioDePagamento, the occurrence list, the contract and the bank configuration.
 * Filial and EhValidado are read-only and computed from other members. No constructor is declared,
 * so every list and nested object is null and every value type is at its default until set.
 */
using System;
using System.Collections.Generic;

using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoBoletoDto
    {
        public int BoeKey { get; set; }
        public int BoeNum { get; set; }
        public string BoeStatus { get; set; }
        public int BoeStatusEnum { get; set; }
        /// <summary>
        /// DueDate, PmntDate, DataLancamento, CreateDate, TaxDate and DataSource are non-nullable,
        /// so an unset one reads as DateTime.MinValue rather than null. Only DataPagamento,
        /// DataCriacaoPagamento and DataReferenciaNota further down can be null.
        /// </summary>
        public DateTime DueDate { get; set; }
        public DateTime PmntDate { get; set; }
        public DateTime DataLancamento { get; set; }
        public int PmntNum { get; set; }
        /// <summary>
        /// BoeSum, TotalDesconto and BoeSumSC are stored independently. No member here derives one
        /// from the others, so whoever fills the object keeps them consistent.
        /// </summary>
        public decimal BoeSum { get; set; }
        public decimal TotalDesconto { get; set; }
        public decimal BoeSumSC { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public string BoeAcct { get; set; }
        public string TotalWords { get; set; }
        public string Signature { get; set; }
        public string Address { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime TaxDate { get; set; }
        public DateTime DataSource { get; set; }

        public string BPBankCod { get; set; }
        public string BPBankNam { get; set; }
        public string BPBankBrnc { get; set; }
        public string BPBankAct { get; set; }
        public string BPBankCtr { get; set; }

        public string Comments { get; set; }

        public string PayMethCod { get; set; }
        public string PymMethNam { get; set; }

        public int TipoTransf { get; set; }
        public string CodigoBanco { get; set; }

        public string TipoBoleto { get; set; }
        public string CodigoBarras { get; set; }

        public string LinhaDigitavel { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string Observacao { get; set; }

        /// <summary>
        /// Two early-discount tiers, each with a value field and a percentage field. The class does
        /// not compute either field from the other.
        /// </summary>
        public decimal VlDescAntecip1 { get; set; }
        public decimal PrcDescAntecip1 { get; set; }

        public decimal VlDescAntecip2 { get; set; }
        public decimal PrcDescAntecip2 { get; set; }

        public int CodigoContaDoForn { get; set; }
        public string NumeroDaConta { get; set; }
        public string NumeroDaAgencia { get; set; }

        public int CodigoDoContrato { get; set; }

        public string Finalidade { get; set; }

        public DateTime DataVencimento { get; set; }

        public int TipoMeioPagamento { get; set; }
        public int SegmentoDoBoleto { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public int SituacaoDoBoleto { get; set; }
        /// <summary>
        /// Parcelas has no initializer, so it is null until assigned; check it before iterating.
        /// </summary>
        public List<Parcela> Parcelas { get; set; }
        /// <summary>
        /// meioDePagamento starts with a lower-case letter, unlike its neighbours, so code naming
        /// it must use that exact spelling.
        /// </summary>
        public MeioDePagamento meioDePagamento { get; set; }
        public string FavorecidoBanco { get; set; }
        public string FavorecidoAgencia { get; set; }
        public string FavorecidoConta { get; set; }
        public string NossoNumeroBanco { get; set; }
        /// <summary>
        /// ListaDeOcorrenciasDoPagamento is also left null by default, like the other lists and
        /// nested objects in this class.
        /// </summary>
        public List<OcorrenciasDoPagamento> ListaDeOcorrenciasDoPagamento { get; set; }
        public string AutenticacaoPagamento { get; set; }
        public string CodigoDaReceita { get; set; }
        public string IdentificadorFgts { get; set; }

        public int FavorecidoTipoInscricao { get; set; }
        public string FavorecidoInscricao { get; set; }

        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoUf { get; set; }

        public int TipoDePagamentoBanco { get; set; }
        public int CodigoDaFilial { get; set; }
        /// <summary>
        /// Filial is a read-only alias that returns CodigoDaFilial. Setting CodigoDaFilial to 12
        /// makes Filial read 12, and Filial cannot be set directly.
        /// </summary>
        public int Filial { get => this.CodigoDaFilial; }

        /// <summary>
        /// ValorPrincipal, ValorDeMulta, ValorOutraEntidade and ValorDeJuros are separate fields,
        /// and no member here sums them.
        /// </summary>
        public decimal ValorPrincipal { get; set; }
        public decimal ValorDeMulta { get; set; }
        public decimal ValorOutraEntidade { get; set; }
        public decimal ValorDeJuros { get; set; }

        public DateTime DataReferencia { get; set; }
        public int TipoDeDocumento { get; set; }
        public int DocumentoId { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool DescontoPorInstrucao { get; set; }

        /// <summary>
        /// BoletoEhValido and LogValidacao are the two inputs to EhValidado. Writing any message
        /// into LogValidacao turns EhValidado false even while BoletoEhValido is true.
        /// </summary>
        public bool BoletoEhValido { get; set; }
        public string LogValidacao { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public int TipoInscricaoTerceiro { get; set; }
        public string InscricaoTerceiro { get; set; }
        public string NomeDoTerceiro { get; set; }
        public int QuantidadeAssinaturas { get; set; }
        public string CnpjContribuinte { get; set; }
        public string Projeto { get; set; }
        public int TipoIdentificacaoContribuite { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public bool PermitirPagaBoletoMultaJuros { get; set; }
        public string ChavePix { get; set; }
        public string QrCodePix { get; set; }
        public string TxIdPix { get; set; }
        public string LinkUrlPix { get; set; }

        /// <summary>
        /// DataPagamento is nullable, unlike PmntDate and DueDate above. The class keeps no link
        /// between these date fields.
        /// </summary>
        public DateTime? DataPagamento { get; set; }
        public ContratoBancarioDePagamento Contrato { get; set; }
        public ConfiguracaoDeBanco ConfiguracaoDeBanco { get; set; }
        public string ProtocoloPagamentoOnline { get; set; }
        public string CentrosDeCusto { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public bool ParceiroTemCredito { get; set; }
        public string ParceiroTemCreditoMensagem { get; set; }
        public bool NaoValidarCredito { get; set; }
        public string EmailSolicitante { get; set; }
        public int DonoTitular { get; set; }
        public string DonoTitularNome { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public DateTime? DataCriacaoPagamento { get; set; }
        public string NumeroDaNota { get; set; }
        public string SerieStr { get; set; }
        public DateTime? DataReferenciaNota { get; set; }
        public int ContaPagarId { get; set; }
        public int LancamentoAgrupadoId { get; set; }
        public string Usuario { get; set; }
        public string Moeda { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }

        /// <summary>
        /// The fields ending in Combo are strings held next to related codes, for example
        /// TipoTransfCombo beside TipoTransf and FilialCombo beside CodigoDaFilial. Nothing in the
        /// class keeps a code and its string in step.
        /// </summary>
        public string StatusCombo { get; set; }
        public string SituacaoCombo { get; set; }
        public string TipoContaFornecedorCombo { get; set; }
        public string TipoDePagamentoBancoCombo { get; set; }
        public string TipoMeioPagamentoCombo { get; set; }
        public string TipoTransfCombo { get; set; }
        public string ContratoPagamentoCombo { get; set; }
        public string FilialCombo { get; set; }
        public string TipoChavePixCombo { get; set; }
        public string SegmentosDeBoletoCombo { get; set; }
        public string FormaDePagamentoBancoCombo { get; set; }
        public string ContaFornecedorCombo { get; set; }
        public string BancoCombo { get; set; }

        /// <summary>
        /// EhValidado is true only when LogValidacao is null or empty and BoletoEhValido is true.
        /// For example, BoletoEhValido true with LogValidacao null gives true, while the same flag
        /// with any non-empty log gives false. BoletoEhValido false always gives false.
        /// </summary>
        public bool EhValidado { get => string.IsNullOrEmpty(LogValidacao) && BoletoEhValido; }
        public int TipoContaFornecedor { get; set; }
        public int TipoChavePixId { get; set; }
        public int TipoConta { get; set; }
    }
}
