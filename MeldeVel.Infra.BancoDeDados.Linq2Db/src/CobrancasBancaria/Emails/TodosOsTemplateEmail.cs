/*
 * Reads and writes e-mail templates in the add-on database, taking the database name from
 * IBancoDeDadosAddon on every call. Lookups by code, by code list, by combined filter objects and
 * by a selection-list field all go through the inherited Repositorio queries. ObterTodos orders
 * the result by Codigo. The mapping hook adds nothing.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;

/// <summary>
/// E-mail templates of the billing (IV_IB_TemplateEmail), in the add-on database.
/// </summary>
public class TodosOsTemplateEmail : Repositorio<TemplateEmail>, ITodosOsTemplateEmail, ITodasListaDeSelecao<TemplateEmail>
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsTemplateEmail(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public TemplateEmail ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, t => t.Codigo == codigo);

    public List<TemplateEmail> ObterPor(List<int> codigos) => ObterPor(_bancoDeDadosAddon.BancoDeDados, t => codigos.Contains(t.Codigo));

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<TemplateEmail> ObterPor(params IFiltroTemplateEmail[] filtros)
    {
        // Starts as null so the first usable filter becomes the expression as it is, and each
        // later one is joined with AND. Example: a date filter with no dates plus an Inativo=false
        // filter yields only the Inativo condition.
        Expression<Func<TemplateEmail, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    public List<TemplateEmail> ObterTodos() => ObterTodos(_bancoDeDadosAddon.BancoDeDados).OrderBy(t => t.Codigo).ToList();

    public List<TemplateEmail> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // A database name given by the caller overrides the add-on one. The expression comes from
        // the inherited ObterExpressao, built from the field, the value and the extra conditions.
        return base.ObterPor(bancoDeDados ?? _bancoDeDadosAddon.BancoDeDados,
            ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }

    /// <summary>
    /// Returns the generated identity value as read back by IncluirComIdentity, converted to int.
    /// </summary>
    public int Adicionar(TemplateEmail templateEmail) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, templateEmail));

    public void Atualizar(TemplateEmail templateEmail) => Atualizar(_bancoDeDadosAddon.BancoDeDados, templateEmail);

    public void DeletarPor(int codigo) => Remover(_bancoDeDadosAddon.BancoDeDados, t => t.Codigo == codigo);
}
