/*
 * Plain holder naming a database, a table and one of its columns.
 */
using LinqToDB.Mapping;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public class Tabela
{
    public string BancoDeDados { get; set; }
    public string NomeDaTabela { get; set; }
    public string NomeDaColuna { get; set; }

    
}
