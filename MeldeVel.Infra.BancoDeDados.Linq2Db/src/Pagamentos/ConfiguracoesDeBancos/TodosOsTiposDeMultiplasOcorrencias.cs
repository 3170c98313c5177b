/*
 * Reads a lookup table of multiple-occurrence types from the logged company's database and gives
 * it as code and description pairs ordered by code. The nested Linha type is the row mapped here,
 * and ObterTodos turns rows into key-value pairs.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;

/// <summary>
/// How to pick between repeated occurrences of a return file, as the migration that creates IV_IB_MultiplasOcorrencias stores them.
/// </summary>
public class TodosOsTiposDeMultiplasOcorrencias : Repositorio<TodosOsTiposDeMultiplasOcorrencias.Linha>, ITodosOsTiposMultiplasOcorrencias
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsTiposDeMultiplasOcorrencias(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the key; Descricao is the only other mapped property.
        fluentMappingBuilder.Entity<Linha>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("MultiplasOcorrencias"))
            .Property(l => l.Codigo).IsPrimaryKey()
            .Property(l => l.Descricao);
    }

    /// <summary>
    /// All rows are read first and sorted by Codigo in memory, so rows (2, "B") and (1, "A") come
    /// back as [(1, "A"), (2, "B")].
    /// </summary>
    public List<KeyValuePair<short, string>> ObterTodos() =>
        ObterTodos(_empresaLogada.CompanyDb)
            .OrderBy(l => l.Codigo)
            .Select(l => new KeyValuePair<short, string>(l.Codigo, l.Descricao))
            .ToList();

    /// <summary>
    /// A row of the lookup table.
    /// </summary>
    public class Linha
    {
        /// <summary>
        /// A short, the same type as the keys of the pairs ObterTodos returns.
        /// </summary>
        public short Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
