/*
 * Maps the header of a pre-posting batch entry to the OBTF table through LinqToDB, keyed by the
 * pair of batch number and transaction id. The lines and user fields are marked NotColumn, so
 * LinqToDB neither reads nor writes them, and they must be loaded or saved separately. The
 * constructor creates an empty line list, but CamposDeUsuario starts null and has to be assigned
 * before use.
 */
using System;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.PreLancamentoContabil
{
    [Table(Name = "OBTF") ]
    public class PreLancamentoContabil
    {
        public PreLancamentoContabil()
        {
            Linhas = new List<PreLancamentoContabilLinha>(); 
        }

        /// <summary>
        /// The line class maps BatchNum, TransId and CreatedBy under the same property names, so a
        /// header and its lines can be compared field by field.
        /// </summary>
        [Column(Name = "BatchNum", IsPrimaryKey = true)]
        public int NumeroLote { get; set; }

        [Column(Name = "TransId", IsPrimaryKey = true)]
        public int TransacaoId { get; set; }

        [Column(Name = "ObjType")]
        public int TipoObjeto { get; set; }

        [Column(Name = "Number")]
        public int Numero { get; set; }

        [Column(Name = "TaxDate")]
        public DateTime DataLancamento { get; set; }

        [Column(Name = "DueDate")]
        public DateTime DataVencimento { get; set; }

        [Column(Name = "RefDate")]
        public DateTime DataReferencia { get; set; }

        [Column(Name = "BaseRef")]
        public string Referencia { get; set; }

        [Column(Name = "Ref1")]
        public string Ref1Lancamento { get; set; }

        [Column(Name = "Ref2")]
        public string Ref2Lancamento { get; set; }

        [Column(Name = "Ref3")]
        public string Ref3Lancamento { get; set; }

        [Column(Name = "Memo")]
        public string Historico { get; set; }

        [Column(Name = "TransType")]
        public int TipoDocumento { get; set; }

        [Column(Name = "CreatedBy")]
        public int DocumentoId { get; set; }

        /// <summary>
        /// Total is a decimal here, unlike the double amounts used by the in-memory invoice models.
        /// </summary>
        [Column(Name = "LocTotal")]
        public decimal Total { get; set; }

        [Column(Name = "Project")]
        public string Projeto { get; set; }

        [NotColumn]
        public List<PreLancamentoContabilLinha> Linhas { get; set; }

        [Column(Name = "OrignCurr")]
        public string MoedaCodigo { get; set; }

        [Column(Name = "BtfStatus")]
        public string Status { get; set; }
        
        [NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        [Column(Name = "DataSource")]
        public string DataSource { get; set; }
    }
}
