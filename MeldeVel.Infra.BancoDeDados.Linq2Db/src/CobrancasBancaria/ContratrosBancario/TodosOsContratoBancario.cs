using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;

/// <summary>
/// The billing bank contracts (IV_IB_ContractBank), in the add-on database, always in code order.
/// A contract serves its own company and the companies linked to it in IV_IB_ContractBankCompany.
/// </summary>
public class TodosOsContratoBancario : Repositorio<ContratoBancario>, ITodosOsContratoBancario, ITodasListaDeSelecao<ContratoBancario>
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsContratoBancario(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    private List<ContratoBancario> ObterOrdenados(Expression<Func<ContratoBancario, bool>> expressao) =>
        ExecutarComTabela(Banco, tabela => (expressao is null ? tabela : tabela.Where(expressao)).OrderBy(c => c.Codigo).ToList());

    public List<ContratoBancario> ObterTodos() => ObterOrdenados(null);

    public ContratoBancario ObterPor(int codigo) => ObterSimplesPor(Banco, c => c.Codigo == codigo);

    /// <summary>
    /// Every non-null filter expression joined with AND. A company filter also brings the
    /// contracts linked to those companies that pass the other filters, each contract once.
    /// </summary>
    public List<ContratoBancario> ObterPor(params IFiltroContratoBancario[] filtros)
    {
        var contratos = ObterOrdenados(CombinarFiltros(filtros));

        var empresaIds = filtros.OfType<IFiltroContratoBancarioPorEmpresaIds>()
            .Where(f => f.EmpresaIds is not null)
            .SelectMany(f => f.EmpresaIds)
            .Distinct()
            .ToList();
        if (!empresaIds.Any()) return contratos;

        var codigosVinculados = Executar(Banco, db => ObterTabela<ContratoBancarioEmpresa>(db)
            .Where(v => empresaIds.Contains(v.EmpresaCodigo))
            .Select(v => v.ContratoCodigo)
            .Distinct()
            .ToList());
        var codigosObtidos = contratos.Select(c => c.Codigo).ToList();
        var codigosFaltantes = codigosVinculados.Except(codigosObtidos).ToList();
        if (!codigosFaltantes.Any()) return contratos;

        Expression<Func<ContratoBancario, bool>> vinculados = c => codigosFaltantes.Contains(c.Codigo);
        var demaisFiltros = CombinarFiltros(filtros.Where(f => f is not IFiltroContratoBancarioPorEmpresaIds));
        contratos.AddRange(ObterOrdenados(demaisFiltros is null ? vinculados : vinculados.CombinarComAClausulaAnd(demaisFiltros)));
        return contratos.OrderBy(c => c.Codigo).ToList();
    }

    private static Expression<Func<ContratoBancario, bool>> CombinarFiltros(IEnumerable<IFiltroContratoBancario> filtros)
    {
        Expression<Func<ContratoBancario, bool>> expressao = null;
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return expressao;
    }

    public int Incluir(ContratoBancario contratoBancario)
    {
        contratoBancario.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, contratoBancario));
        return contratoBancario.Codigo;
    }

    public void Atualizar(ContratoBancario contratoBancario) => Atualizar(Banco, contratoBancario);

    public void Remover(ContratoBancario contratoBancario) => Remover(Banco, c => c.Codigo == contratoBancario.Codigo);

    /// <summary>
    /// Saves only the next "nosso número", leaving the rest of the stored contract as it is.
    /// </summary>
    public void AtualizarProximoNossoNumero(ContratoBancario contratoBancario) =>
        ExecutarComTabela(Banco, tabela => tabela
            .Where(c => c.Codigo == contratoBancario.Codigo)
            .Set(c => c.ProximoNossoNumero, contratoBancario.ProximoNossoNumero)
            .Update());

    /// <summary>
    /// Saves only the bank API session: token, its validity and the third authentication key.
    /// </summary>
    public void AtualizarDadosApi(ContratoBancario contrato) =>
        ExecutarComTabela(Banco, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.TokenApi, contrato.TokenApi)
            .Set(c => c.ValidadeTokenApi, contrato.ValidadeTokenApi)
            .Set(c => c.ChaveAutenticacao3Api, contrato.ChaveAutenticacao3Api)
            .Update());

    public List<ContratoBancario> ObterTodosPor(int certificadoApiId) => ObterOrdenados(c => c.CertificadoApi == certificadoApiId);

    public bool ExistemContratosComCertificado(int certificadoApiId) => ExecutarComTabela(Banco, tabela => tabela.Any(c => c.CertificadoApi == certificadoApiId));

    /// <summary>
    /// Saves only the remittance sequence.
    /// </summary>
    public void AtualizarSequenciaDeRemessa(ContratoBancario contrato) =>
        ExecutarComTabela(Banco, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.SequenciaDeRemessa, contrato.SequenciaDeRemessa)
            .Update());

    public List<ContratoBancario> ObterIntegradosAVanApi(List<int> empresaIds) =>
        ObterOrdenados(c => c.IntegracaoVanApi && empresaIds.Contains(c.EmpresaId));

    /// <summary>
    /// The selection list: the text search and the plain conditions, then the filters the
    /// conditions carry (company filters aside, which only the filter search links). A company
    /// database keeps the contracts of the local companies in that database, own or linked; the
    /// contracts are read from the add-on database all the same.
    /// </summary>
    public List<ContratoBancario> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        var condicoesSimples = condicaoLista?.Where(c => c.Filtros is null || !c.Filtros.Any()).ToList();
        var expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicoesSimples);

        var filtrosDasCondicoes = (condicaoLista ?? new List<CondicaoListaDeSelecao>())
            .Where(c => c.Filtros is not null)
            .SelectMany(c => c.Filtros)
            .OfType<IFiltroContratoBancario>()
            .Where(f => f is not IFiltroContratoBancarioPorEmpresaIds);
        var expressaoDosFiltros = CombinarFiltros(filtrosDasCondicoes);
        if (expressaoDosFiltros is not null)
            expressao = expressao is null ? expressaoDosFiltros : expressao.CombinarComAClausulaAnd(expressaoDosFiltros);

        return Executar(Banco, db =>
        {
            var contratos = expressao is null ? ObterTabela(db) : ObterTabela(db).Where(expressao);
            if (bancoDeDados is not null)
            {
                var empresas = ObterTabela<EmpresaLocal>(db).Where(e => e.BancoDeDados == bancoDeDados).Select(e => e.Codigo);
                var vinculos = ObterTabela<ContratoBancarioEmpresa>(db);
                contratos = contratos.Where(c => empresas.Contains(c.EmpresaId)
                    || vinculos.Any(v => v.ContratoCodigo == c.Codigo && empresas.Contains(v.EmpresaCodigo)));
            }
            return contratos.OrderBy(c => c.Codigo).ToList();
        });
    }
}
