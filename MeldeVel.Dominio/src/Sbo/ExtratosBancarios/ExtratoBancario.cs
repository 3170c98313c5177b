/*
 * Maps rows of OBNK for LinqToDB into statement entries with separate debit and credit amounts,
 * partner data and a reconciliation code; no primary key is declared.
 */
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.Sbo.ExtratosBancarios
{
    [Table("OBNK")]
    public class ExtratoBancario
    {
        [Column("Sequence")]
        public int Sequencia { get; set; }

        [Column("AcctCode")]
        public string ContaCodigo { get; set; }

        [Column("AcctName")]
        public string ContaNome { get; set; }

        [Column("Ref")]
        public string Referencia { get; set; }

        [Column("DueDate")]
        public DateTime Vencimento { get; set; }

        [Column("Memo")]
        public string Historico { get; set; }

        /// <summary>
        /// Amounts are double here, unlike the decimal amounts of the document and journal classes,
        /// so mixing them needs an explicit conversion.
        /// </summary>
        [Column("DebAmount")]
        public double ValorDebito { get; set; }

        [Column("CredAmnt")]
        public double ValorCredito { get; set; }

        [Column("BankMatch")]
        public int ConciliacaoCodigo { get; set; }

        [Column("ExternCode")]
        public string CodigoExterno { get; set; }

        [Column("StatemNo")]
        public int CodigoExtrato { get; set; }

        /// <summary>
        /// DocNum is read as a string here, while DocumentoDoSap maps its own DocNum as an int.
        /// </summary>
        [Column("DocNum")]
        public string Documento { get; set; }

        [Column("ObjCrtType")]
        public int TipoObjeto { get; set; }

        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }

        [Column("CardName")]
        public string ParceiroNome { get; set; }

        [Column("DocNumType")]
        public string TipoTransacao { get; set; }

        [Column("VisOrder")]
        public int Ordem { get; set; }
    }
}
