using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// Links a remittance to the file written for one slip modality.
    /// </summary>
    [Table(Name = "IV_IB_RemittanceFile")]
    public class RemessaCobrancaArquivo
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("RemittanceId")] public int RemessaId { get; set; }
        [Column("ModeId")] public int ModalidadeId { get; set; }
        [Column("ArchiveId")] public int ArquivoId { get; set; }
        [NotColumn] public ArquivoCobranca ArquivoCobranca { get; set; }
    }
}
