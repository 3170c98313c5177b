/*
 * Stores and queries credit-bureau retornos in the add-on database through the base repository.
 * Searches come either from filter objects, each turning its own criteria into an expression that
 * is AND-combined here, or from fixed predicates on id, file name and day, or movement type.
 * Inserts return the identity converted to int, and the agreement check tests whether any retorno
 * exists for that agreement.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;

/// <summary>
/// Retornos from the credit bureaus (IV_IB_AdministracaoDeCreditoRetorno), in the add-on database.
/// </summary>
public class TodasAsAdminCreditoRetorno : Repositorio<AdminCreditoRetorno>, ITodasAsAdminCreditoRetorno
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRetorno(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public AdminCreditoRetorno ObterPor(int retornoId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Codigo == retornoId);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<AdminCreditoRetorno> ObterPor(IFiltraAdminCreditoRetorno[] filtros)
    {
        // Starts as null so that the first usable filter becomes the expression itself; later ones
        // are chained onto it with CombinarComAClausulaAnd.
        Expression<Func<AdminCreditoRetorno, bool>> expressao = null;

        // A null filtros array throws here. The order of the filters changes only the shape of the
        // combined expression, not which rows match.
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// The retornos of the file name imported on the day of dataArquivo (whatever their time).
    /// </summary>
    public List<AdminCreditoRetorno> ObterPor(string nomeDoArquivo, DateTime dataArquivo)
    {
        // A dataArquivo of 20 Apr 17:45 gives the range 20 Apr 00:00 inclusive to 21 Apr 00:00
        // exclusive.
        var inicioDoDia = dataArquivo.Date;
        var inicioDoDiaSeguinte = inicioDoDia.AddDays(1);

        // Descricao must equal the name exactly, and every retorno of that name on that day comes
        // back.
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.Descricao == nomeDoArquivo
            && r.DataArquivo >= inicioDoDia && r.DataArquivo < inicioDoDiaSeguinte);
    }

    public List<AdminCreditoRetorno> ObterPorTipoMovimento(int tipoMovimentoId) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.TipoMovimentoId == tipoMovimentoId);

    public int Incluir(AdminCreditoRetorno retorno) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, retorno));

    public void Atualizar(AdminCreditoRetorno retorno) => Atualizar(_bancoDeDadosAddon.BancoDeDados, retorno);

    public void Remover(AdminCreditoRetorno retorno) => Remover(_bancoDeDadosAddon.BancoDeDados, retorno);

    /// <summary>
    /// A single retorno of the agreement is enough to return true.
    /// </summary>
    public bool ExisteRetornosVinculadosAoConvenio(int convenioId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.ConvenioId == convenioId) != null;
}
