/*
 * Maps one OUGR row per group id to that group's Allowences text.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    [Table("OUGR")]
    public class AutorizacoesGeraisDoGrupo
    {
        [Column("GroupId", IsPrimaryKey = true)]
        public int GrupoId { get; set; }

        [Column("Allowences")]
        public string Autorizacoes { get; set; }
    }
}
