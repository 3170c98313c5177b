using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ItensDeFormulario;

/// <summary>
/// Cash flow line items of the SAP company (OCFW), always read from the logged company's database.
/// </summary>
public class TodosOsSboItensDeFormulario : Repositorio<SboItensDeFormulario>, ITodosOsSboItensDeFormulario, ITodasListaDeSelecao<SboItensDeFormulario>
{
    private const char ItemDaLinhaDoAtivo = 'Y';
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboItensDeFormulario(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Only the items that can be posted to (Postable = 'Y'); the groups above them are left out.
    /// </summary>
    public List<SboItensDeFormulario> ObterTodos() => ObterPor(_empresaLogada.CompanyDb, i => i.ItemDaLinhaDoAtivo == ItemDaLinhaDoAtivo);

    public List<SboItensDeFormulario> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        return base.ObterPor(_empresaLogada.CompanyDb, ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista))
            .OrderBy(i => i.Codigo).ToList();
    }
}
