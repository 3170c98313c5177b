/*
 * Maps USR7 rows that link a user id to a single group id.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    [Table("USR7")]
    public class GrupoDoUsuario
    {
        [Column("UserId", IsPrimaryKey = true)]
        public int UsuarioId { get; set; }

        [Column("GroupId")]
        public int GrupoId { get; set; }
    }
}
