/*
 * Keeps the registration change log in the add-on database. It reads the rows of one environment,
 * class and object, inserts them in batches, and deletes them one by one. Because the table has no
 * key, deletion matches each row on environment, class, object, field and timestamp. The mapping
 * leaves LogItems out of the table.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.LogsCadastro;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.LogsCadastro;

/// <summary>
/// The change log of the registrations (IV_IB_LogCadastro, a billing table), in the add-on
/// database. The table has no key: a row is found by all the values that tell it apart.
/// </summary>
public class TodosOsLogCadastro : Repositorio<LogCadastro>, ITodosOsLogCadastro
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsLogCadastro(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // LogItems is ignored by the mapping, so it is neither written on insert nor filled on
        // read.
        fluentMappingBuilder.Entity<LogCadastro>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("LogCadastro"))
            .Ignore(l => l.LogItems);
    }

    public List<LogCadastro> ObterPor(string ambiente, string classe, string objeto) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.Ambiente == ambiente && l.Classe == classe && l.Objeto == objeto);

    public void Incluir(List<LogCadastro> logsCadastro) => Incluir(_bancoDeDadosAddon.BancoDeDados, logsCadastro.ToArray());

    public void Remover(List<LogCadastro> logsCadastro)
    {
        // One delete runs per log in the list. Any stored row that shares all five values with a
        // log is deleted with it, so two identical rows are removed together.
        foreach (var log in logsCadastro)
            Remover(_bancoDeDadosAddon.BancoDeDados, l => l.Ambiente == log.Ambiente && l.Classe == log.Classe && l.Objeto == log.Objeto
                                                         && l.Campo == log.Campo && l.DataHora == log.DataHora);
    }
}
