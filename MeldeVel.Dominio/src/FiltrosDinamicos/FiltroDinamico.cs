using LinqToDB.Mapping;

namespace MeldeVel.Dominio.FiltrosDinamicos
{
    /// <summary>
    /// A screen filter saved by a user: the fields and columns chosen, kept as text, and whether
    /// other users see it.
    /// </summary>
    [Table(Name = "IV_IB_FiltroDinamico")]
    public class FiltroDinamico
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Tela { get; set; }
        [Column] public string Nome { get; set; }
        [Column] public string Autor { get; set; }
        [Column] public CompartilhamentoDoFiltroDinamicoEnum Compartilhamento { get; set; }
        [Column] public string Campos { get; set; }
        [Column] public string Colunas { get; set; }

        public bool PertenceA(string usuario) => Autor == usuario;
    }
}
