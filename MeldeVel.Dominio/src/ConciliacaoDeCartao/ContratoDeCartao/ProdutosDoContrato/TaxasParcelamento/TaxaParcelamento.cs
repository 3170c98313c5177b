/*
 * Maps IV_IB_TaxaParcelamento with a database-generated Id. ContratoId and ProdutoId are the keys
 * the services use to read, attach and remove fees.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento
{
    /// <summary>
    /// An instalment fee of a contract's product.
    /// </summary>
    [Table(Name = "IV_IB_TaxaParcelamento")]
    public class TaxaParcelamento
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ContratoId { get; set; }
        [Column] public int ProdutoId { get; set; }
    }
}
