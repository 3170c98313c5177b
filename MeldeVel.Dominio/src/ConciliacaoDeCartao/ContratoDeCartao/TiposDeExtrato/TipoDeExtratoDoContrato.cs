/*
 * Maps one row of IV_IB_TiposDeExtratoDoContrato through LinqToDB. Tipo and Status are stored as
 * plain int columns, and TipoEnum and StatusEnum are unmapped wrappers over them.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato
{
    /// <summary>
    /// A statement layout a card contract receives (sales, payments...), and whether it is in use.
    /// </summary>
    [Table(Name = "IV_IB_TiposDeExtratoDoContrato")]
    public class TipoDeExtratoDoContrato
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        [Column] public string Codigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int Tipo { get; set; }
        /// <summary>
        /// TipoEnum only casts to and from Tipo. Setting either one changes the other, and an int
        /// with no matching TipoDeConciliacao member still reads back as that number.
        /// </summary>
        [NotColumn]
        public TipoDeConciliacao TipoEnum
        {
            get { return (TipoDeConciliacao)Tipo; }
            set { Tipo = (int)value; }
        }
        [Column] public int Status { get; set; }
        /// <summary>
        /// StatusEnum works the same way over Status, so only the int is ever persisted.
        /// </summary>
        [NotColumn]
        public StatusDoContratoEnum StatusEnum
        {
            get { return (StatusDoContratoEnum)Status; }
            set { Status = (int)value; }
        }
    }
}
