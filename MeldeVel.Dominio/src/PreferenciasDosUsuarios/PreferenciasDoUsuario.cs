using LinqToDB.Mapping;

namespace MeldeVel.Dominio.PreferenciasDosUsuarios
{
    /// <summary>
    /// Codigo is an identity column, so the database assigns it on insert and any value set
    /// beforehand is not used.
    /// </summary>
    [Table(Name = "IV_IB_PreferenciasDoUsuario")]

    public class PreferenciasDoUsuario
    {
        /// <summary>
        /// Codigo unico da tabela
        /// </summary>
        [Column(Name = "Codigo", IsIdentity = true, IsPrimaryKey = true)]
        public int Codigo { get; set; }

        /// <summary>
        /// Nome do usuario
        /// </summary>
        [Column]
        public string NomeDoUsuario { get; set; }

          /// <summary>
        /// Tema da interface que o usuario deseja
        /// </summary>
        [Column]
        public string Tema { get; set; }
    }
}
