/*
 * Maps journal entries for LinqToDB: LancamentoContabil is a header row of OJDT and
 * LancamentoContabilLinha a row of JDT1, both carrying TransId. The header's Linhas and both
 * CamposDeUsuario dictionaries are not mapped, so loading lines and those values is left to the
 * caller; the header constructor starts them empty. Lines use a two-part key, TransId then
 * Line_ID, so one entry owns many lines.
 */
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

#pragma warning disable
namespace MeldeVel.Dominio.Sbo.LancamentosContabil
{
    [Table("OJDT")]
    public class LancamentoContabil : IComCampoDeUsuario
    {
        public LancamentoContabil() {
            Linhas = new List<LancamentoContabilLinha>();
		CamposDeUsuario = new Dictionary<string, object>();
        }

        [Column("TransId", IsPrimaryKey = true)]
        public int TransacaoId { get; set; }

        [Column("ObjType")]
        public int TipoObjeto { get; set; }

        [Column("Number")]
        public int Numero { get; set; }

        [Column("RefDate")]
        public DateTime DataLancamento { get; set; }

        [Column("TaxDate")]
        public DateTime DataDocumento { get; set; }

        [Column("DueDate")]
        public DateTime DataVencimento { get; set; }

        [Column("RefDate")]
        public DateTime DataReferencia { get; set; }

        [Column("BaseRef")]
        public string Referencia { get; set; }

        [Column("Ref1")]
        public string Ref1Lancamento { get; set; }

        [Column("Memo")]
        public string Historico { get; set; }

        /// <summary>
        /// DocumentoId holds the CreatedBy column; neither it nor TipoDocumento is part of the key.
        /// </summary>
        [Column("TransType")]
        public int TipoDocumento { get; set; }

		[Column("CreatedBy")]
        public int DocumentoId { get; set; }
        
		[Column("LocTotal")]
        public decimal Total { get; set; }

        [Column("Project")]
        public string Projeto { get; set; }

        /// <summary>
        /// Not mapped; stays empty after the query until lines with the same TransacaoId are added.
        /// </summary>
        [NotColumn]
        public List<LancamentoContabilLinha> Linhas { get; set; }

		[Column("TransCurr")]
		public string MoedaCodigo { get; set; }

		/// <summary>
		/// BtfStatus stays a raw string with no enum conversion.
		/// </summary>
		[Column("BtfStatus")]
		public string Status { get; set; }

		[NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column("DataSource")]
        public string DataSource { get; set; }

        [Column("BatchNum")]
        public int NumeroLote { get; set; }
        /// <summary>
        /// Not mapped on the header, unlike AnexoId on DocumentoDoSap; it stays 0 unless set by the
        /// caller.
        /// </summary>
        [NotColumn]
        public int AnexoId { get; set; }
        [Column("StornoToTr"), Nullable]
        public int TransacaoEstorno { get; set; }
        [Column("TransCode")]
        public string CodigoTransacao { get; set; }

        [Column("U_IB_NumeroFaturaDDA")]
        public string NumeroDaFatura { get; set; }

        [Column("TransRate")]
        public decimal TaxaMoeda { get; set; }
    }

    [Table("JDT1")]
    public class LancamentoContabilLinha : IComCampoDeUsuario
    {
        /// <summary>
        /// Composite key: TransId first, Line_ID second, so a single line needs both; TransacaoId
        /// alone matches every line of one entry.
        /// </summary>
        [Column("TransId", IsPrimaryKey = true, PrimaryKeyOrder = 0)]
        public int TransacaoId { get; set; }

        [Column("ObjType")]
        public int TipoObjeto { get; set; }

        [Column("Line_ID", IsPrimaryKey = true, PrimaryKeyOrder = 1)]
        public int LinhaId { get; set; }

		[Column("TransType")]
        public int TipoDocumento { get; set; }

		[Column("CreatedBy")]
        public int DocumentoId { get; set; }

        [Column("Account")]
        public string ContaContabil { get; set; }

        /// <summary>
        /// Not mapped; the account name stays null unless filled after the query.
        /// </summary>
        [NotColumn]
        public string ContaContabilNome { get; set; }

        [Column("Debit")]
        public decimal ValorDebito { get; set; }
        
		[Column("Credit")]
        public decimal ValorCredito { get; set; }

        [Column("BalDueDeb")]
        public decimal SaldoDebito { get; set; }

        [Column("BalDueCred")]
        public decimal SaldoCredito { get; set; }

        [Column("TaxDate")]
        public DateTime DataLancamento { get; set; }

        [Column("DueDate")]
        public DateTime DataVencimento { get; set; }

        [Column("RefDate")]
        public DateTime DataReferencia { get; set; }

        [Column("BaseRef")]
        public string Referencia { get; set; }
        
		[Column("LineMemo")]
        public string Historico { get; set; }

        [Column("Project")]
        public string Projeto { get; set; }

        [Column("BPLId")]
        public int FilialId { get; set; }

        [Column("ProfitCode")]
        public string CentroDeCusto { get; set; }

        [Column("OcrCode2")]
        public string CentroDeCusto2 { get; set; }

        [Column("OcrCode3")]
        public string CentroDeCusto3 { get; set; }

        [Column("OcrCode4")]
        public string CentroDeCusto4 { get; set; }

        [Column("OcrCode5")]
        public string CentroDeCusto5 { get; set; }
       
		[Column("ExtrMatch")]
        public int ExtratoCodigo { get; set; }

		[Column("ShortName")]
        public string ParceiroCodigo { get; set; }

		/// <summary>
		/// DebCred is kept as raw text; no enum wrapper converts it here.
		/// </summary>
		[Column("DebCred")]
		public string Natureza { get; set; }

		[Column("ContraAct")]
		public string ContaContrapartida { get; set; }

        /// <summary>
        /// Not mapped; stays 0 unless the caller sets it.
        /// </summary>
        [NotColumn]
		public int ItemDeFormularioPadrao { get; set; }

        [Column("SourceLine")]
        public int LinhaOrigem { get; set; }

        /// <summary>
        /// The line class has no constructor, so unlike the header's dictionary this one starts
        /// null and must be created before use.
        /// </summary>
        [NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column("Closed")]
        public string Fechado { get; set; }

        [Column("LineType")]
        public int TipoLinha { get; set; }

        [Column("Ref1")]
        public string Referencia1 { get; set; }

        [Column("Ref2")]
        public string Referencia2 { get; set; }

        [Column("Ref3Line")]
        public string Referencia3 { get; set; }
        [Column("U_InformacaoCobranca")]
        public string InformacaoCobranca { get;set; }
        /// <summary>
        /// U_IB_TipoImposto is stored as a plain int without an enum wrapper.
        /// </summary>
        [Column("U_IB_TipoImposto")]
        public int TipoImposto { get; set; }

        [Column("FCCurrency")]
        public string Moeda { get; set; }

        /// <summary>
        /// Foreign-currency amounts FCDebit and FCCredit map directly, but only the debit-side
        /// foreign balance BalFcDeb is mapped, into SaldoEstrangeiro.
        /// </summary>
        [Column("FCDebit")]
        public decimal ValorDebitoEstrangeiro { get; set; }
        [Column("BalFcDeb")]
        public decimal SaldoEstrangeiro { get; set; }
        [Column("FCCredit")]
        public decimal ValorCreditoEstrangeiro { get; set; }

    }
}
