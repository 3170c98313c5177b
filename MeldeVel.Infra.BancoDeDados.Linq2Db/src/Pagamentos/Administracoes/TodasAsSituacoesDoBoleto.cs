/*
 * Reads the slip situation lookup of the logged-in company as code-description pairs sorted by
 * code. The row type Linha is nested in this repository and mapped to the prefixed BoletoSituacao
 * table, with Codigo as the key.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The slip situations, as the migrations store them in IV_IB_BoletoSituacao.
/// </summary>
public class TodasAsSituacoesDoBoleto : Repositorio<TodasAsSituacoesDoBoleto.Linha>, ITodasAsSituacoesDoBoleto
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsSituacoesDoBoleto(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Linha>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoletoSituacao"))
            .Property(l => l.Codigo).IsPrimaryKey()
            .Property(l => l.Descricao);
    }

    /// <summary>
    /// Sorting happens before the projection, so the pairs come back in ascending code order: codes
    /// 3, 1 and 2 come back as 1, 2 and 3.
    /// </summary>
    public List<KeyValuePair<int, string>> ObterTodos() =>
        ObterTodos(_empresaLogada.CompanyDb)
            .OrderBy(l => l.Codigo)
            .Select(l => new KeyValuePair<int, string>(l.Codigo, l.Descricao))
            .ToList();

    /// <summary>
    /// A row of the lookup table.
    /// </summary>
    public class Linha
    {
        /// <summary>
        /// This is the primary key of the lookup, and ObterTodos sorts by it.
        /// </summary>
        public int Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
