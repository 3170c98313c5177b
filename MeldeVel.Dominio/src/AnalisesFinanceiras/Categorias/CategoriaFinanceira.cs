using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Categorias
{
    /// <summary>
    /// A financial category, kept in the SAP user table @IB_CATEG_FIN that the partners and
    /// ledger accounts point to.
    /// </summary>
    [Table(Name = "@IB_CATEG_FIN")]
    public class CategoriaFinanceira
    {
        [Column(Name = "Code", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column(Name = "Name")]
        public string Nome { get; set; }
    }
}
