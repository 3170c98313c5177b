using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes
{
    /// <summary>
    /// Lock of one instalment while a payment is being created (table IV_IB_PagamentoBloqueado):
    /// who took it and when, so another user waits until it expires.
    /// </summary>
    [Table("IV_IB_PagamentoBloqueado")]
    public class PagamentoBloqueado
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public long Id { get; set; }

        [Column("DocumentoId")]
        public int DocumentoId { get; set; }

        [Column("TipoDocumento")]
        public int TipoDocumento { get; set; }

        [Column("ParcelaId")]
        public int ParcelaId { get; set; }

        [Column("Usuario")]
        public string Usuario { get; set; }

        [Column("DataBloqueio")]
        public DateTime DataBloqueio { get; set; }
    }
}
