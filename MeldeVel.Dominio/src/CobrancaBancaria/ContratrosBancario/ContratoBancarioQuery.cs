/*
 * LinqToDB mapping of a named data-source query per contract. Habilitada switches a query on or
 * off while its text stays stored.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContratoBancarioQuery")]
    public class ContratoBancarioQuery
    {
        [Column, PrimaryKey, Identity] public int Codigo { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        [Column] public string NomeDataSource { get; set; }
        [Column] public string Query { get; set; }
        [Column] public bool Habilitada { get; set; }

    }
}
