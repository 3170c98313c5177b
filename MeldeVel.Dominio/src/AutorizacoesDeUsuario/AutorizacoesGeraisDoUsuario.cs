/*
 * Maps one OUSR row per user id to that user's ALLOWENCES text.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    [Table("OUSR")]
    public class AutorizacoesGeraisDoUsuario
    {
        [Column("USERID", IsPrimaryKey = true)]
        public int UsuarioId { get; set; }

        [Column("ALLOWENCES")]
        public string Autorizacoes { get; set; }
    }
}
