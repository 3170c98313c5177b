using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.CartoesDeCredito
{
    /// <summary>
    /// Maps a row of OCRC. Codigo has no IsPrimaryKey flag, so linq2db updates and deletes by key
    /// have no key to use.
    /// </summary>
    [Table("OCRC")]
    public class SboCartaoDeCredito
    {
        /// <summary>
        /// Codigo do Cartão de Crédicto
        /// </summary>
        [Column("CreditCard")]
        public int Codigo { get; set; }

        /// <summary>
        /// Descrição do Cartão de Crédicto
        /// </summary>
        [Column("CardName")]
        public string Descricao { get; set; }

        /// <summary>
        /// Conta Contabil do cartão
        /// </summary>
        [Column("AcctCode")]
        public string ContaContabil { get; set; }
    }
}
