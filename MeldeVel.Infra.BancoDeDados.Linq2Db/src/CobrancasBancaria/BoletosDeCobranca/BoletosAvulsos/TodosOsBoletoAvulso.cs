/*
 * Stores and queries standalone slips in the add-on's current database. A search turns several
 * small filter objects into one AND predicate for the repository base; each filter returns null
 * when it has nothing to restrict. A single insert writes the identity code back onto the slip.
 * List operations reuse the single insert or the id-based delete.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos;

/// <summary>
/// The standalone slips, issued without a SAP document (IV_IB_BoletoAvulso).
/// </summary>
public class TodosOsBoletoAvulso : Repositorio<BoletoAvulso>, ITodosOsBoletoAvulso
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBoletoAvulso(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every slip.
    /// </summary>
    public List<BoletoAvulso> ObterPor(IFiltraBoletoAvulso[] filtros)
    {
        Expression<Func<BoletoAvulso, bool>> expressao = null;
        // A null filter array is treated as empty.
        foreach (var filtro in filtros ?? Array.Empty<IFiltraBoletoAvulso>())
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            // Filters that return null are skipped. Given a company filter with ids 1 and 2 and a
            // partner filter with an empty code, only the company condition is kept.
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(Banco, expressao);
    }

    public List<BoletoAvulso> ObterPor(List<int> ids) => ObterPor(Banco, b => ids.Contains(b.Codigo));

    /// <summary>
    /// Each slip is inserted on its own so that every one receives its identity code.
    /// </summary>
    public void Adicionar(List<BoletoAvulso> boletoAvulsos) => boletoAvulsos.ForEach(b => Adicionar(b));

    public int Adicionar(BoletoAvulso boletoAvulso)
    {
        boletoAvulso.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, boletoAvulso));
        return boletoAvulso.Codigo;
    }

    public void Atualizar(List<BoletoAvulso> boletoAvulsos) => Atualizar(Banco, boletoAvulsos.ToArray());

    public BoletoAvulso ObterPor(int id) => ObterSimplesPor(Banco, b => b.Codigo == id);

    public void RemoverPor(List<int> ids) => Remover(Banco, b => ids.Contains(b.Codigo));

    /// <summary>
    /// Removal by objects reduces them to their codes and deletes by key.
    /// </summary>
    public void RemoverPor(List<BoletoAvulso> boletoAvulsos) => RemoverPor(boletoAvulsos.Select(b => b.Codigo).ToList());
}
