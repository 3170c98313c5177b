using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// One name/value pair of extra API settings of a statement configuration.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracaoParametroApi")]
    public class ExtratoConfiguracaoParametroApi
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// Holds the configuration's Id, which the service writes here.
        /// </summary>
        [Column] public int IdDaCategoria { get; set; }
        [Column] public string Nome { get; set; }
        [Column] public string Valor { get; set; }
    }
}
