/*
 * Reads a currency's code and name from the OCRN table.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    [Table("OCRN")]
    public class Moeda
    {
        [Column(Name = "CurrCode")] public string Codigo { get; set; }
        [Column(Name = "CurrName")] public string Nome { get; set; }
    }
}
