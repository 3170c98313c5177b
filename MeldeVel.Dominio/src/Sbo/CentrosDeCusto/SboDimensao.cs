using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    /// <summary>
    /// Maps a row of ODIM; EhAtivo is computed and has no column.
    /// </summary>
    [Table("ODIM")]
    public class SboDimensao
    {
        /// <summary>
        /// Código da Dimensão
        /// </summary>
        [Column("DimCode")]
        public int Codigo { get; set; }

        /// <summary>
        /// Nome da Dimensão
        /// </summary>
        [Column("DimName")]
        public string Nome { get; set; }

        /// <summary>
        /// Diz se a Dimensão está ativa: [Y]Sim / [N]Não
        /// </summary>
        [Column("DimActive")]
        public string Ativo { get; set; }

        /// <summary>
        /// Descrição da Dimensão
        /// </summary>
        [Column("DimDesc")]
        public string Descricao { get; set; }

        /// <summary>
        /// Diz se a Dimensão está ativa como sendo true
        /// </summary>
        public bool EhAtivo
        {
            // Only an exact uppercase "Y" counts as active; "y", " Y" or null give false.
            get { return Ativo == "Y"; }
        }
    }
}
