/*
 * Maps withholding-tax rows for LinqToDB: per-document tax lines, the OWHT code table, the OWTT
 * type table with an optional threshold, and the OSTC tax table. OWHT and OWTT rows share
 * TipoCodigo, which links a tax code to its threshold.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Impostos
{
    public class SboImpostoRetidoNaFonte
    {
        [Column("AbsEntry")]
        public int DocumentoId { get; set; }

        [Column("WTCode")]
        public string CodigoImposto { get; set; }

        [Column("Rate")]
        public decimal Aliquota { get; set; }

        [Column("TaxbleAmnt")]
        public decimal ValorSujeitoImposto { get; set; }

        [Column("WTAmnt")]
        public decimal ValorIrf { get; set; }

        [Column("Category")]
        public string Categoria { get; set; }
        /// <summary>
        /// The getter throws NotSupportedException when Category is null or not exactly "P" or "I";
        /// the setter writes "I" only for NotaFiscal and "P" otherwise.
        /// </summary>
        [NotColumn]
        public CategoriaDocumentoEnum CategoriaEnum { get => Categoria.ParaCategoriaEnum(); set => Categoria = value.ParaCategoriaString(); }
        [Column("LineNum")]
        public int LinhaId { get; set; }

        [Column("Doc1LineNo")]
        public int DocumentoLinha { get; set; }
    }

    [Table("OWHT")]
    public class SboImpostoRetidoNaFonteLinha
    {
        [Column("WTCode")]
        public string CodigoIrf { get; set; }

        [Column("WTTypeId")]
        public string TipoCodigo { get; set; }
    }

    [Table("OWTT")]
    public class SboImpostoRetidoNaFonteLinhaTipo
    {
        [Column("WTTypeId")]
        public string TipoCodigo { get; set; }

        /// <summary>
        /// Nullable, so a missing threshold reads as null rather than zero.
        /// </summary>
        [Column("WTThresh")]
        public decimal? ValorMinimo { get; set; }
    }

    [Table("OSTC")]
    public class SboImpostoVenda
    {
        [Column("Code")]
        public string Codigo { get; set; }

        [Column("Name")]
        public string Nome { get; set; }
        [Column("Rate")]
        public decimal Taxa { get; set; }
    }
}
