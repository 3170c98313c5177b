using LinqToDB.Mapping;

namespace MeldeVel.Dominio.FiltrosDinamicos
{
    /// <summary>
    /// The filter a user opens a screen with.
    /// </summary>
    [Table(Name = "IV_IB_FiltroDinamicoPadrao")]
    public class FiltroDinamicoPadrao
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Tela { get; set; }
        [Column] public string Usuario { get; set; }
        [Column] public int CodigoDoFiltro { get; set; }
    }
}
