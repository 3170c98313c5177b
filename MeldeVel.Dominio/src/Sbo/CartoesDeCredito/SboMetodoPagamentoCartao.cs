using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.CartoesDeCredito
{
    /// <summary>
    /// Maps a row of OCRP. CartaoId links each method to a card in OCRC through the CreditCard
    /// column.
    /// </summary>
    [Table("OCRP")]
    public class SboMetodoPagamentoCartao
    {
        /// <summary>
        /// Codigo do Método de pagamento do cartão
        /// </summary>
        [Column("CrTypeCode", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        /// <summary>
        /// Descrição do Método do cartão
        /// </summary>
        [Column("CrTypeName")]
        public string Descricao { get; set; }

        /// <summary>
        /// Codigo do cartão
        /// </summary>
        [Column("CreditCard")]
        public int CartaoId { get; set; }

        /// <summary>
        /// Método Parcelado
        /// </summary>
        [Column("InstalMent")]
        public string Parcelado { get; set; }
    }
}
