/*
 * Maps one line of a pre-posting batch entry to the BTF1 table through LinqToDB. Each line carries
 * an account, debit and credit amounts with their open balances, dates, references, a project, a
 * branch, up to five cost center codes and a partner code. The primary key spans BatchNum, TransId
 * and Line_ID, which ties each line to its header's batch and transaction. ContaContabilNome,
 * ItemDeFormularioPadrao and CamposDeUsuario are NotColumn, so LinqToDB ignores them and other
 * code must fill them; there is no constructor, so CamposDeUsuario starts null.
 */
using System;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.PreLancamentoContabil
{
    [Table(Name = "BTF1")]
    public class PreLancamentoContabilLinha
    {
        [Column(Name = "BatchNum", IsPrimaryKey = true, PrimaryKeyOrder = 0)]
        public int NumeroLote { get; set; }

        [Column(Name = "TransId", IsPrimaryKey = true, PrimaryKeyOrder = 1)]
        public int TransacaoId { get; set; }

        [Column(Name = "ObjType")]
        public int TipoObjeto { get; set; }

        [Column(Name = "Line_ID", IsPrimaryKey = true, PrimaryKeyOrder = 1)]
        public int LinhaId { get; set; }

        [Column(Name = "TransType")]
        public int TipoDocumento { get; set; }

        [Column(Name = "CreatedBy")]
        public int DocumentoId { get; set; }

        [Column(Name = "Account")]
        public string ContaContabil { get; set; }

        [NotColumn]
        public string ContaContabilNome { get; set; }

        [Column(Name = "Debit")]
        public decimal ValorDebito { get; set; }

        [Column(Name = "Credit")]
        public decimal ValorCredito { get; set; }

        [Column(Name = "BalDueDeb")]
        public decimal SaldoDebito { get; set; }

        [Column(Name = "BalDueCred")]
        public decimal SaldoCredito { get; set; }

        [Column(Name = "TaxDate")]
        public DateTime DataLancamento { get; set; }

        [Column(Name = "DueDate")]
        public DateTime DataVencimento { get; set; }

        [Column(Name = "RefDate")]
        public DateTime DataReferencia { get; set; }

        [Column(Name = "BaseRef")]
        public string Referencia { get; set; }

        [Column(Name = "LineMemo")]
        public string Historico { get; set; }

        [Column(Name = "Project")]
        public string Projeto { get; set; }

        [Column(Name = "BPLId")]
        public int FilialId { get; set; }

        /// <summary>
        /// ProfitCode fills CentroDeCusto, and OcrCode2 through OcrCode5 fill the numbered
        /// properties, giving up to five cost center codes per line.
        /// </summary>
        [Column(Name = "ProfitCode")]
        public string CentroDeCusto { get; set; }

        [Column(Name = "OcrCode2")]
        public string CentroDeCusto2 { get; set; }

        [Column(Name = "OcrCode3")]
        public string CentroDeCusto3 { get; set; }

        [Column(Name = "OcrCode4")]
        public string CentroDeCusto4 { get; set; }

        [Column(Name = "OcrCode5")]
        public string CentroDeCusto5 { get; set; }

        [Column(Name = "ExtrMatch")]
        public int ExtratoCodigo { get; set; }

        [Column(Name = "ShortName")]
        public string ParceiroCodigo { get; set; }

        /// <summary>
        /// Kept as the raw string stored in DebCred; nothing here converts it to
        /// TipoDebitoCreditoEnum.
        /// </summary>
        [Column(Name = "DebCred")]
        public string Natureza { get; set; }

        [Column(Name = "ContraAct")]
        public string ContaContrapartida { get; set; }

        [NotColumn]
        public int ItemDeFormularioPadrao { get; set; }

        [Column(Name = "SourceLine")]
        public int LinhaOrigem { get; set; }
        
        [NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column(Name = "Closed")]
        public string Fechado { get; set; }

        [Column(Name = "LineType")]
        public int TipoLinha { get; set; }

        /// <summary>
        /// Ref1 and Ref2 share their column names with the header, but the third reference here
        /// comes from Ref3Line rather than Ref3.
        /// </summary>
        [Column(Name = "Ref1")]
        public string Referencia1 { get; set; }

        [Column(Name = "Ref2")]
        public string Referencia2 { get; set; }

        [Column(Name = "Ref3Line")]
        public string Referencia3 { get; set; }
    }
}
