/*
 * Maps OUSG rows: an ID string key and its Usage description.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Utilizacoes
{
    [Table("OUSG")]
    public class UtilizacaoNotaFiscalSap
    {
        [Column("ID", IsPrimaryKey = true)] public string Codigo { get; set; }

        [Column("Usage")] public string Descricao { get; set; }
    }
}
