/*
 * LinqToDB mapping of name/value API parameters per contract. The property ContratoCodigo maps to
 * the ContratoId column, so filters written against the table use ContratoId.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ParametrosApi")]
    public class ContratoBancarioParametrosApi
    {
        [Column, PrimaryKey, Identity] public int Codigo { get; set; }

        [Column("ContratoId")]
        public int ContratoCodigo { set; get; }

        [Column]
        public string Nome { set; get; }

        [Column]
        public string Valor { set; get; }
    }
}
