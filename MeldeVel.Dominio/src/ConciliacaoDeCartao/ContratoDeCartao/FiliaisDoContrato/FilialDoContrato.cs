/*
 * Maps a row of IV_IB_FilialDoContrato through LinqToDB, tying a card contract, by its code, to
 * one branch held by both id and name.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato
{
    /// <summary>
    /// A branch whose receipts a card contract covers.
    /// </summary>
    [Table(Name = "IV_IB_FilialDoContrato")]
    public class FilialDoContrato
    {
        /// <summary>
        /// The database assigns Id on insert, since the column is marked as an identity.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        /// <summary>
        /// Must be above zero for the SALVAR rule set to pass.
        /// </summary>
        [Column] public int FilialId { get; set; }
        [Column] public string FilialNome { get; set; }
    }
}
