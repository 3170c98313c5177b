/*
 * Holds one payment as a plain mutable set of properties, with no logic beyond its constructor,
 * and callers set and read them directly. The constructor creates the payee entity, both account
 * objects and the return-occurrence list, so those four are never null on a fresh instance. Every
 * other reference property, NotasFiscais included, starts null, and the value properties start at
 * their type defaults.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    /// <summary>
    /// One payment of a remittance or of a return file: the payee (Cedente) and its account, how
    /// it is paid (modality, bank form, segment), its dates and values, and for a return the
    /// occurrences, authentication and protocol that the bank gave back.
    /// </summary>
    public class TransacaoDePagamento
    {
        /// <summary>
        /// ContaFavorecido and NumeroDaConta receive two distinct IdentificacaoDaContaCorrente
        /// instances, so changing one does not affect the other unless a caller assigns the same
        /// object to both.
        /// </summary>
        public TransacaoDePagamento()
        {
            this.Cedente = new EntidadeBancaria();
            this.ContaFavorecido = new IdentificacaoDaContaCorrente();
            this.NumeroDaConta = new IdentificacaoDaContaCorrente();
            this.OcorrenciasDeRetorno = new List<string>();
        }

        public EntidadeBancaria Cedente { get; set; }
        public IdentificacaoDaContaCorrente ContaFavorecido { get; set; }
        public IdentificacaoDaContaCorrente NumeroDaConta { get; set; }
        public string NomeDoFavorecido { get; set; }
        public bool EhMesmaTitularidade { get; set; }

        public EnumModalidadesDePagamentoGenerico ModalidadeDePagamento { get; set; }
        public EnumFormaDePagamentoBancoPadraoConsolidado FormaDePagamentoBancoPadraoConsolidado { get; set; }
        public EnumTipoDePagamentoGenerico TipoDePagamento { get; set; }
        /// <summary>
        /// TipoPagamento and TipoDePagamento are separate properties of different enum types, so
        /// setting one leaves the other at its default.
        /// </summary>
        public TiposDeMeioPagamentoRemessa TipoPagamento { get; set; }
        public EnumSegmentoDeBoletoGenerico SegmentoDeBoleto { get; set; }
        public EnumTiposDeMovimentoGenerico TipoDeMovimento { get; set; }
        public EnumCodigosDoMovimentoGenerico CodigoDeInstrucaoDeMovimento { get; set; }
        public EnumTiposDeDocumentoGenerico TipoDeDocumento { get; set; }
        public EnumTipoValidacaoInscricsoTitularNoBanco TipoValidacaoInscricsoTitularNoBancoEnum { get; set; }
        public EnumFormaDePagamento FormaDePagamento { get; set; }
        public string TipoDeBoleto { get; set; }
        public bool CreditoEmContaRealtime { get; set; }

        public string SeuNumero { get; set; }
        public string NossoNumero { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string NumeroDaFatura { get; set; }
        public string CodigoDeBarras { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Moeda { get; set; }
        public string Observacoes { get; set; }
        public string FinalidadeDocTedTransferenciaPorBanco { get; set; }
        public string CodigoHistoricoDoLancamento { get; set; }
        public string ContaComplementar { get; set; }
        public string CodigoDoCompromisso { get; set; }
        public string TipoCompromisso { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns a list.
        /// </summary>
        public List<INotaFiscal> NotasFiscais { get; set; }

        /// <summary>
        /// Unset dates remain DateTime.MinValue, and nothing here distinguishes a missing date from
        /// that value.
        /// </summary>
        public DateTime DataDePagamento { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public DateTime DataReferencia { get; set; }
        public DateTime DataRealDaEfetivacaoDoPagamento { get; set; }

        /// <summary>
        /// Unset amounts are 0. The class computes none of these from the others, so
        /// ValorDoPagamento and its parts agree only as far as whoever fills them makes them agree.
        /// </summary>
        public decimal ValorDoDocumento { get; set; }
        public decimal ValorDoPagamento { get; set; }
        public decimal ValorPrincipal { get; set; }
        public decimal ValorDoAbatimento { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public decimal ValorDaMora { get; set; }
        public decimal ValorDaMulta { get; set; }
        public decimal ValorDoAcrescimo { get; set; }
        public decimal ValorOutrasEntidade { get; set; }
        public decimal ValorRealDaEfetivacaoDoPagamento { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public decimal TotalMoedaEstrangeira { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public bool SugerirRiscoSacado { get; set; }

        /// <summary>
        /// Tax data: the revenue code, the contributor (or a third party paying for it) and the
        /// tax's own identifiers.
        /// </summary>
        public string CodigoDaReceita { get; set; }
        /// <summary>
        /// An int, while the contributor's inscription below is a string, which keeps any leading
        /// zeros of a document number.
        /// </summary>
        public int IdentificacaoContribuite { get; set; }
        public EnumTipoDeInscricaoGenerico TipoInscricaoContribuinte { get; set; }
        public string InscricaoDoContribuinte { get; set; }
        /// <summary>
        /// The three properties after it describe the third party. They are independent values that
        /// stay null or default unless set.
        /// </summary>
        public bool BeneficiarioTerceiro { get; set; }
        public EnumTipoDeInscricaoGenerico TipoInscricaoTerceiro { get; set; }
        public string InscricaoTerceiro { get; set; }
        public string NomeDoTerceiro { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public string IdentificadorFgts { get; set; }

        public TipoChavePixEnum TipoChavePix { get; set; }
        public string ChavePix { get; set; }
        public string TxIdPix { get; set; }
        public string LinkUrlPix { get; set; }

        /// <summary>
        /// All three default to false. The first two are worded as opt-outs and the third as an
        /// opt-in.
        /// </summary>
        public bool NaoGerarSegmentoB { get; set; }
        public bool NaoGerarSegmentoJ52 { get; set; }
        public bool GerarSegmentoF { get; set; }

        /// <summary>
        /// Filled from a return file: the occurrence codes, two characters each, and the bank's
        /// authentication and protocol.
        /// </summary>
        public List<string> OcorrenciasDeRetorno { get; set; }
        /// <summary>
        /// AutenticacaoDoPagamento and ProtocoloDoPagamento are plain strings that stay null until
        /// assigned. The list above them starts empty, not null.
        /// </summary>
        public string AutenticacaoDoPagamento { get; set; }
        public string ProtocoloDoPagamento { get; set; }
    }
}
