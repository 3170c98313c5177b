/*
 * Lists business-partner numbering series from the logged company's database, split into customer
 * and supplier series by a filter on object code and sub-type.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NumeracaoDosDocumentos;

/// <summary>
/// The numbering series of the business partners (NNM1, object 2; sub-type C for customers, S for suppliers), in the logged-in company database.
/// </summary>
public class TodasAsSerieDoParceiroDeNegocio : Repositorio<SerieDoParceiroDeNegocio>, ITodasAsSerieDoParceiroDeNegocio
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsSerieDoParceiroDeNegocio(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Kept as text because CodigoDoObjeto is compared as a string.
    /// </summary>
    private const string ObjetoParceiroDeNegocio = "2";

    public List<SerieDoParceiroDeNegocio> ObterTodosDosClientes() => ObterPorTipo("C");

    public List<SerieDoParceiroDeNegocio> ObterTodosDosFornecedores() => ObterPorTipo("S");

    /// <summary>
    /// Both conditions must hold. A series of another object with sub-type C is excluded, and no
    /// match gives an empty list.
    /// </summary>
    private List<SerieDoParceiroDeNegocio> ObterPorTipo(string tipo) =>
        ObterPor(_empresaLogada.CompanyDb, s => s.CodigoDoObjeto == ObjetoParceiroDeNegocio && s.Tipo == tipo);
}
