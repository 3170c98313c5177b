/*
 * Mutable data carrier for one payment document handled through the online payment APIs,
 * implementing IDocumento. It gathers in one class the fields used by different kinds of payment,
 * such as boleto data (NossoNumero, CodigoDeBarras, LinhaDigitavel), Pix data, tax fields
 * (CodigoDaReceita, TipoContribuinte) and DOC/TED data. It also holds request and response
 * tracking: protocol, errors, message, authentication and the raw JSON exchanged.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public class DocumentoPagamento : IDocumento
    {
        /// <summary>
        /// Starts ErrosPagamento as an empty list and DocumentoOrigem as a bare object, so neither
        /// is null on a new instance; every other reference property starts null and every
        /// non-nullable DateTime starts at DateTime.MinValue.
        /// </summary>
        public DocumentoPagamento()
        {
            ErrosPagamento = new List<string>();
            DocumentoOrigem = new object();
        }

        public int ChaveDoBoleto { get; set; }

        public int TecId { get; set; }

        public int Status { get; set; }

        public int Situacao { get; set; }

        public string SeuNumero { get; set; }

        public string NossoNumero { get; set; }

        public DateTime DataPagamento { get; set; }

        public decimal ValorPagamento { get; set; }

        public DateTime DataVencimento { get; set; }

        public string CodigoDeBarras { get; set; }

        /// <summary>
        /// Cendente and Sacado carry the two parties as IEntidadeBancaria, each paired with its
        /// account in ContaCedente and ContaSacado.
        /// </summary>
        public IEntidadeBancaria Cendente { get; set; }

        public IIdentificacaoDaContaCorrente ContaCedente { get; set; }

        public IEntidadeBancaria Sacado { get; set; }

        public IIdentificacaoDaContaCorrente ContaSacado { get; set; }

        public string QrCodePix { get; set; }

        public string LinkUrlPix { get; set; }

        public string TxIdPix { get; set; }

        public EnumTipoPagamentoOnline TipoPagamento { get; set; }

        public SituacaoDaOcorrenciaEnum SituacaoPagamento { get; set; }

        public object DocumentoOrigem { get; set; }

        public string ProtocoloPagamentoOnline { get; set; }

        public List<string> ErrosPagamento { get; set; }

        public string MensagemPagamento { get; set; }

        public string LotePagamento { get; set; }

        public decimal ValorPago { get; set; }

        public string FinalidadeDocTed { get; set; }

        public string NumeroConvenio { get; set; }

        public string LinhaDigitavel { get; set; }

        public EnumFormaDePagamentoBancoPadraoConsolidado FormaDePagamentoBanco { get; set; }

        public string CodigoDaReceita { get; set; }

        public DateTime DataReferencia { get; set; }

        public decimal ValorDeJuros { get; set; }

        public decimal ValorDeMulta { get; set; }

        public int TipoContribuinte { get; set; }

        public string InscricaoContribuinte { get; set; }

        /// <summary>
        /// Nullable, unlike the other dates, so an unset creation date reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DataCriacaoPagamento { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorOutraEntidade { get; set; }

        public decimal ValorPrincipal { get; set; }

        public EnumCodigosDoMovimentoGenerico InstrucaoMovimentoRemessa { get; set; }

        public int SequencialPagamentoOnline { get; set; }

        public string AutenticacaoPagamento { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public string NumeroDocumento { get; set; }

        /// <summary>
        /// Raw JSON text of the request sent to the API, kept next to JsonRetornoApi for the
        /// response text.
        /// </summary>
        public string JsonEnviadoNaApi { get; set; }

        public string JsonRetornoApi { get; set; }        

        public string InscricaoTerceiro { get; set; }
        public string LinkComprovante { get; set; }

        public EnumTipoDeInscricaoGenerico TipoInscricaoTerceiro { get; set; }

        public string NomeDoTerceiro { get; set; }
    }
}
