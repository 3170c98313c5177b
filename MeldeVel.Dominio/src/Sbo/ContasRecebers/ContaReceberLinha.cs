/*
 * Maps RCT2 rows, each linking an incoming payment to a settled document, its installment and the
 * amount applied.
 */
#region

using LinqToDB.Mapping;
#endregion
namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
   
    [Table(Name ="RCT2")]
    public class ContaReceberLinha
    {
        [Column("DocNum")]
        public int DocNumero { get; set; }
        [Column("ObjType")]
        public int TipoObjeto { get; set; }

        /// <summary>
        /// NumeroInterno and DocumentoId both map DocEntry, so they read the same stored value.
        /// </summary>
        [Column("DocEntry")]
        public int NumeroInterno { get; set; }

        [Column("InvType")]
        public int DocumentoTipo { get; set; }

        [Column("DocEntry")]
        public int DocumentoId { get; set; }

        /// <summary>
        /// Identifies which installment of the document the amount applies to.
        /// </summary>
        [Column("InstId")]
        public int DocumentoParcela { get; set; }

        [Column("SumApplied")]
        public decimal ValorAplicado { get; set; }

        [Column("DocLine")]
        public int DocLinha { get; set; }
    }
}
