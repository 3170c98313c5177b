/*
 * Carries the data of one payment document for approval, covering source and destination accounts,
 * amounts, Pix, boleto, DARF and FGTS fields, partner and third party, plus the filter used to
 * select such documents. Both classes are plain property bags with no behaviour; only the filter's
 * constructor does any work. Properties marked SwaggerIgnore are left out of the schema
 * Swashbuckle generates, so API clients don't see them, though code can still set them.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using Swashbuckle.AspNetCore.Annotations;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public class DocumentoAprovacaoPagamento
    {
        public int CodigoChave { get; set; }
        public string Numero { get; set; }
        public string OrigemPag { get; set; }
        public string ContratoOrigem { get; set; }
        public string ContratoDestino { get; set; }
        public string BancoOrigem { get; set; }
        public string AgenciaOrigem { get; set; }
        public string ContaOrigem { get; set; }
        public string Status { get; set; }
        public string Situacao { get; set; }
        public int Assinaturas { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public string MeioDePagamento { get; set; }
        /// <summary>
        /// No code here ties TotalPagamento to ValorPrincipal, ValorMulta and ValorJuros; each is
        /// set on its own, so a sum must be kept consistent by whoever fills the object.
        /// </summary>
        public decimal TotalPagamento { get; set; }
        public string BancoCodigo { get; set; }
        public string NumeroAgencia { get; set; }
        public string NumeroDaConta { get; set; }

        // Dados da Conta
        public string NumeroDaContaNome { get; set; }

        // Dados da Chave Pix
        public string TipoChavePix { get; set; }
        public string ChavePix { get; set; }
        public string TxIdPix { get; set; }

        public string QrCodePix { get; set; }

        // Dados do Parceiro.
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }

        // Dados do terceiro se existir.
        public string NomeTerceiro { get; set; }

        public string InscricaoTerceiro { get; set; }
        public string ValorExtenso { get; set; }

        // Dados do Boleto.
        public string CodigoBarras { get; set; }
        public string LinhaDigitavel { get; set; }

        public string TipoTransferencia { get; set; }

        public string FormaPagamentoBanco { get; set; }

        // Novos parametros para DARF
        public string CodigoReceita { get; set; }

        // Novos parametros para FGTS
        public string IdentificadorFgts { get; set; }

        // Novos Parametros gerais
        public decimal ValorPrincipal { get; set; }

        public decimal ValorMulta { get; set; }

        public decimal ValorJuros { get; set; }

        public string Filial { get; set; }

        public string SegmentoBoleto { get; set; }

        public int CodigoBeneficiario { get; set; }

        public int ContasPagar { get; set; }

        /// <summary>
        /// Typed BoletoSituacao value kept apart from the Status and Situacao strings; nothing in
        /// this class keeps the three in step.
        /// </summary>
        public BoletoSituacao SituacaoEnum { get; set; }

        /// <summary>
        /// Nullable, so null means no payment date is set, unlike the other dates, which hold
        /// DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime? DataPagamento { get; set; }

        public string Observacao { get; set; }

        public string CentrosDeCusto { get; set; }

        [SwaggerIgnore]
        public string DonoTitularNome { get; set; }
        [SwaggerIgnore]
        public string Usuario { get; set; }
        [SwaggerIgnore]
        public string NumeroDaNota { get; set; }

    }

    public class FiltroAprovacaoPagamento
    {
        /// <summary>
        /// Both lists start empty, so callers can add to or iterate them without null checks;
        /// Origens is not created here and stays null until assigned.
        /// </summary>
        public FiltroAprovacaoPagamento()
        {
            FilialIds = new List<int>();
            SituacaoIds = new List<int>();
        }
        public List<int> FilialIds { get; set; }
        /// <summary>
        /// Either bound may be null, leaving that end of the date range unset.
        /// </summary>
        public DateTime? DataDeInicio { get; set; }
        public DateTime? DataDeTermino { get; set; }
        [SwaggerIgnore]
        public List<int> SituacaoIds { get; set; }
        [SwaggerIgnore]
        public string ParceiroCodigo { get; set; }
        /// <summary>
        /// When not set, this holds the enum's zero value rather than null.
        /// </summary>
        [SwaggerIgnore]
        public EnumOrigemAprovacaoPagamento OrigemAprovacao { get; set; }
        public string Usuario { get; set; }
        /// <summary>
        /// An int, so an unset contract code reads as 0.
        /// </summary>
        [SwaggerIgnore]
        public int ContratoCodigo { get; set; }
        [SwaggerIgnore]
        public List<string> Origens { get; set; }
    }
}
