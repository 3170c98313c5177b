/*
 * Holds one document header as read or written by LinqToDB: each [Column] property maps the named
 * column, while [NotColumn] members are ignored by the mapper. Enum-typed wrappers convert the
 * stored int or string codes in both directions, so setting either form updates the one backing
 * property. Installments, lines and the CamposDeUsuario dictionary are not loaded with the row;
 * the constructor starts them empty and the caller fills them. No Table attribute is given, so the
 * source table is not named here.
 */
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

#pragma warning disable
namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class DocumentoDoSap : IComCampoDeUsuario
    {
        /// <summary>
        /// Starting the three unmapped collections empty lets callers add or iterate right after
        /// construction; a setter can still replace them with null.
        /// </summary>
        public DocumentoDoSap()
        {
            CamposDeUsuario = new Dictionary<string, object>();
            Parcelas = new List<ParcelaDoDocumentoDoSap>();
            Linhas = new List<LinhaDocumentoDoSap>();
        }

        /// <summary>
        /// DocEntry is the key; NumeroDocumento (DocNum) is a separate number and not part of the
        /// key.
        /// </summary>
        [Column(Name = "DocEntry", IsPrimaryKey = true)]
        public int DocumentoId { get; set; }

        [Column(Name = "ObjType")]
        public int DocumentoTipo { get; set; }
        /// <summary>
        /// Plain casts both ways: an ObjType with no matching enum member becomes an unnamed enum
        /// value instead of throwing, and setting the enum writes straight back to DocumentoTipo.
        /// </summary>
        [NotColumn]
        public ObjetoDeDocumentoEnum DocumentoTipoEnum
        {
            get => (ObjetoDeDocumentoEnum)DocumentoTipo;
            set => DocumentoTipo = (int)value;
        }

        [Column("DocStatus")]
        public string Status { get; set; }
        /// <summary>
        /// Both directions go through GetStatusDoDocumentoEnum overloads, so this property and
        /// Status always work from the same stored text.
        /// </summary>
        [NotColumn]
        public StatusDoDocumentoEnum DocStatusEnum
        {
            get => this.Status.GetStatusDoDocumentoEnum();
            set => Status = value.GetStatusDoDocumentoEnum();
        }

        [NotColumn]
        public List<ParcelaDoDocumentoDoSap> Parcelas { get; set; }

        [Column("DocNum")]
        public int NumeroDocumento { get; set; }

        [Column("Serial")]
        public int NumeroSerial { get; set; }

        [Column("SeriesStr")]
        public string Serie { get; set; }

        [Column("Model")]
        public int ModeloId { get; set; }

        [Column("SeqCode")]
        public int SequenciaId { get; set; }

        /// <summary>
        /// Stored count as read from the row; nothing here keeps it in step with how many entries
        /// Parcelas holds.
        /// </summary>
        [Column("Installmnt")]
        public int NrParcelas { get; set; }

        [Column("NumAtCard")]
        public string NumeroRefCliente { get; set; }

        [Column("TaxDate")]
        public DateTime DataDoDocumento { get; set; }

        [Column("DocDate")]
        public DateTime DataDoLancamento { get; set; }

        [Column("DocDueDate")]
        public DateTime DataDeVencimento { get; set; }

        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }

        [Column("CardName")]
        public string ParceiroNome { get; set; }

        [Column("Comments")]
        public string Observacao { get; set; }

        [Column("PeyMethod")]
        public string FormaDePagamento { get; set; }

        [Column("DocTotal")]
        public decimal ValorTotal { get; set; }
        
		[Column("BPLId")]
        public int FilialId { get; set; }

		[Column("CANCELED")]
        public string Cancelado { get; set; }

		[Column("Address")]
        public string Endereco { get; set; }

		/// <summary>
		/// Required by IComCampoDeUsuario; entries placed here are not written by the mapping, only
		/// the U_ properties of this class are.
		/// </summary>
		[NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column("U_BoeServiceStatus")]
        public int StatusBoletoServico { get; set; }

        [Column("U_BoeStatus")]
        public int StatusBoleto { get; set; }

        [Column("U_DanfeServiceStatus")]
        public int StatusDanfe { get; set; }
        /// <summary>
        /// Same cast pattern as DocumentoTipoEnum; StatusBoleto and StatusBoletoServico above have
        /// no such wrapper and stay raw ints.
        /// </summary>
        [NotColumn]
        public StatusDoServicoEnum StatusDanfeEnum
        {
            get => (StatusDoServicoEnum)StatusDanfe;
            set => StatusDanfe = (int)value;
        }

        [Column("U_XmlServiceStatus")]
        public int StatusXml { get; set; }
        [NotColumn]
        public StatusDoServicoEnum StatusXmlEnum
        {
            get => (StatusDoServicoEnum)StatusXml;
            set => StatusXml = (int)value;
        }

        //Boleto Salvo pelo serviço
        [Column("U_BoeSavedByService")]
        public int BoletoSalvo { get; set; }

        [Column("U_NrTentaGerarBoleto")]
        public int NrTentativaGerarBoleto { get; set; }

        [Column("U_DanfePrintedByServ")]
        public int DanfeImpresso { get; set; }

        [Column("U_GenerateBoeByServ")]
        public int GeracaoAutomaticaBoleto { get; set; }

        [Column("U_NrImpressaoNfe")]
        public int NrImpressaoNfeNfse { get; set; }

		[Column("Project")]
		public string Projeto { get; set; }

		[Column("DocTotalFC")]
		public decimal ValorTotalFc { get; set; }

		[Column("DocCur")]
		public string MoedaCodigo { get; set; }

		[Column("GroupNum")]
		public int CondicaoDePagamentoCodigo { get; set; }

		[Column("DocRate")]
		public decimal TaxaMoeda { get; set; }

        [Column("U_BoletoGeradoServ")]
        public int BoletoGeradoPeloServico { get; set; }

		[Column("PaidToDate")]
        public decimal PagoAteData { get; set; }

		[Column("TransId")]
        public int TransacaoId { get; set; }

		[Column("DiscPrcnt")]
        public decimal DescontoPercentual { get; set; }

		[Column("TrnspCode")]
        public int TipoDeTransporte { get; set; }

		[Column("U_WB_RouteNumber")]
        public string NumeroDaRota { get; set; }

		[Column("DocType")]
		public string TipoDeItemServicoId { get; set; }
        /// <summary>
        /// Same two-way conversion pattern as DocStatusEnum, over DocType with the
        /// GetTipoDeItemServicoEnum overloads.
        /// </summary>
        [NotColumn]
		public TipoDeItemServicoEnum TipoDeItemServicoEnum { get => TipoDeItemServicoId.GetTipoDeItemServicoEnum(); set => TipoDeItemServicoId = value.GetTipoDeItemServicoEnum(); }

		[Column("SlpCode")]
		public int CodigoVendendor { get; set; }

        [Column("WTSum")]
        public decimal ImpostoRetido { get; set; }

		#region idents
		
        [Column("FatherCard")]
        public string ConsolidadorCodigo { get; set; }

		
        [Column("FatherType")]
        public string ConsolidadorTipo { get; set; }

        /// <summary>
        /// Not mapped, unlike the code and type above it; stays null unless set after the query.
        /// </summary>
        [NotColumn]
		public string ConsolidadorNome { get; set; }
		#endregion

		[Column("PayBlock")]
        public string BloqueioDePagamento { get; set; }
        /// <summary>
        /// Read-only: true only when PayBlock equals, by case-sensitive comparison, the text
        /// SimNaoClasse returns for SimNaoEnum.Sim; any other text gives false.
        /// </summary>
        [NotColumn]
        public bool EhBloqueioPagamento
        {
            get => this.BloqueioDePagamento == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim);
        }


        [Column("Header")]
        public string ObservacaoAbertura { get; set; }


        [Column("Footer")]
        public string ObservacaoEncerramento { get; set; }

        [Column("U_TX_PDV_NF_21_22_Gerado")]
        public bool PdfModelo2122Gerado { get; set; }

        [Column("U_IB_NumeroFaturaDDA")]
        public string NumeroDaFatura { get; set; }
        [Column("ShipToCode")]
		public string CodigoDoEnderecoDeEntrega {get;set;}
        /// <summary>
        /// Not mapped; lines stay empty until loaded separately by the caller.
        /// </summary>
        [NotColumn]
        public List<LinhaDocumentoDoSap> Linhas { get; set; }

        [Column("AtcEntry")]
        public int AnexoId { get; set; }
		[Column("CtlAccount")]
		public string ContaControle { get; set; }

        [Column("U_TX_NDfe")]
		public string NumeroNfeNfse { get; set; }
        [Column("Max1099")]
        public decimal ValorTotalMax { get; set; }
    }
}
