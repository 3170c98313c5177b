/*
 * Maps one bank's collection type, a number with its description, to the modality id.
 * ModalidadeEnum exposes that id as a typed value.
 */
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco
{
    /// <summary>
    /// The slip modality (simple, discounted, ...) that a bank's collection type stands for.
    /// </summary>
    [Table(Name = "IV_IB_BankMode")]
    public class ModalidadeDoBanco
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column("BankCode")] public string BancoCodigo { get; set; }
        [Column("TypeCollect")] public int TipoDeCobranca { get; set; }
        [Column("TypeCollectDesc")] public string Descricao { get; set; }
        [Column("ModeId")] public int ModalidadeId { get; set; }

        /// <summary>
        /// Not stored. It is a plain cast both ways, so an id with no matching enum member still
        /// round-trips as its number.
        /// </summary>
        [NotColumn]
        public ModalidadeDeBoletoEnum ModalidadeEnum
        {
            get => (ModalidadeDeBoletoEnum)ModalidadeId;
            set => ModalidadeId = (int)value;
        }
    }
}
