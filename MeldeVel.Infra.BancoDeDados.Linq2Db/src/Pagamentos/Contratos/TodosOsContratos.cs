/*
 * Reads and writes the payment bank contracts of the logged company's database and builds the
 * selection list over them. Every read goes through a private ObterPor or ObterSimplesPor that
 * hides the base one inside the class and fills DescricaoComContaEBanco on each contract returned.
 * Filter objects become one predicate joined with AND. The token, DDA and sequence updates write
 * only their own columns in a set-based UPDATE instead of the whole row.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;

/// <summary>
/// Bank contracts of the payments (IV_IB_ContratoDePagamento), in the company database.
/// </summary>
public class TodosOsContratos : Repositorio<ContratoBancarioDePagamento>, ITodosOsContratos, ITodasListaDeSelecao<ContratoBancarioDePagamento>
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsContratos(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Every read of contracts fills the description joined to the bank, agency and account, which
    /// the screens, the web API and the service's logs show.
    /// </summary>
    private new List<ContratoBancarioDePagamento> ObterPor(string bancoDeDados, Expression<Func<ContratoBancarioDePagamento, bool>> predicate = null)
    {
        // Because of new, every ObterPor(bancoDeDados, predicate) call in this class lands here;
        // only base.ObterPor skips the description, and a null predicate goes to the base as it
        // is.
        var contratos = base.ObterPor(bancoDeDados, predicate);
        contratos.ForEach(Descrever);
        return contratos;
    }

    private new ContratoBancarioDePagamento ObterSimplesPor(string bancoDeDados, Expression<Func<ContratoBancarioDePagamento, bool>> predicate)
    {
        var contrato = base.ObterSimplesPor(bancoDeDados, predicate);
        // A null result means no match; it is returned without description, and
        // ExistemContratosComCertificado relies on it.
        if (contrato != null) Descrever(contrato);
        return contrato;
    }

    /// <summary>
    /// Description, bank, agency and account joined: "Conta A", "999", "0001" and "12345" give
    /// "Conta A (999 - 0001 / 12345)".
    /// </summary>
    private static void Descrever(ContratoBancarioDePagamento c) =>
        c.DescricaoComContaEBanco = $"{c.Descricao} ({c.CodigoDoBanco} - {c.Agencia} / {c.ContaCorrente})";

    public List<ContratoBancarioDePagamento> ObterTodos() => ObterPor(_empresaLogada.CompanyDb);

    public List<ContratoBancarioDePagamento> ObterIntegradosAVanApi() => ObterPor(_empresaLogada.CompanyDb, c => c.IntegracaoVanApi);

    public ContratoBancarioDePagamento ObterPor(int codigoDoContrato) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.Codigo == codigoDoContrato);

    /// <summary>
    /// Returns the generated code as int; this method does not set it on the object.
    /// </summary>
    public int Incluir(ContratoBancarioDePagamento contrato) => Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, contrato));

    public void Atualizar(ContratoBancarioDePagamento contrato) => Atualizar(_empresaLogada.CompanyDb, contrato);

    public void Remover(int codigo) => Remover(_empresaLogada.CompanyDb, c => c.Codigo == codigo);

    public List<ContratoBancarioDePagamento> ObterPor(int[] codigos) => ObterPor(_empresaLogada.CompanyDb, c => codigos.Contains(c.Codigo));

    /// <summary>
    /// The contract flagged as the default; null when none is.
    /// </summary>
    public ContratoBancarioDePagamento ObterPadrao() => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.ContratoPadrao);

    /// <summary>
    /// Boolean columns serve as the predicates here and below, so only contracts with the flag set
    /// come back; the DDA read uses UtilizarServicoAutomatizacaoDda.
    /// </summary>
    public List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoPeloServico() =>
        ObterPor(_empresaLogada.CompanyDb, c => c.ProcessaRetornoPeloServico);

    public List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoDdaPeloServico() =>
        ObterPor(_empresaLogada.CompanyDb, c => c.UtilizarServicoAutomatizacaoDda);

    public List<ContratoBancarioDePagamento> ObterPorFilial(int filialSelecionada) =>
        ObterPor(_empresaLogada.CompanyDb, c => c.CodigoDaFilial == filialSelecionada);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every contract.
    /// </summary>
    public List<ContratoBancarioDePagamento> ObterPor(params IFiltraContratoBancarioDePagamento[] filtros)
    {
        // Starts empty; the first non-null expression is taken as it is and each later one is
        // joined to it with CombinarComAClausulaAnd. Example: a bank filter with ["999"], an empty
        // description filter and a webhook filter set to true give bank in ["999"] AND
        // HabilitarWebHook == true.
        Expression<Func<ContratoBancarioDePagamento, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_empresaLogada.CompanyDb, expressao);
    }

    public void AtualizarDadosApi(ContratoBancarioDePagamento contrato)
    {
        // Set-based UPDATE by Codigo that writes only the API token, refresh token, validity and
        // third authentication key; other columns keep their stored values, so a contract whose
        // other fields are outdated can be passed, and a code with no row changes nothing.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.TokenApi, contrato.TokenApi)
            .Set(c => c.RefreshTokenApi, contrato.RefreshTokenApi)
            .Set(c => c.ValidadeTokenApi, contrato.ValidadeTokenApi)
            .Set(c => c.ChaveAutenticacao3Api, contrato.ChaveAutenticacao3Api)
            .Update());
    }

    public void AtualizarSquencialApi(ContratoBancarioDePagamento contrato) => AtualizarSequencialPagamentoOnline(contrato);

    public void AtualizarSequencialPagamentoOnline(ContratoBancarioDePagamento contrato)
    {
        // Writes the sequence value the object carries; nothing is read or incremented here, so
        // the caller must have computed the next number.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.SequencialPagamentoOnline, contrato.SequencialPagamentoOnline)
            .Update());
    }

    public void AtualizarSequenciaRemessa(ContratoBancarioDePagamento contrato)
    {
        // Only SequencialDaProximaRemessa of the contract with that Codigo is written, as the
        // object holds it.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.SequencialDaProximaRemessa, contrato.SequencialDaProximaRemessa)
            .Update());
    }

    public List<ContratoBancarioDePagamento> ObterTodosPor(int certificadoApiId) => ObterPor(_empresaLogada.CompanyDb, c => c.CertificadoApi == certificadoApiId);

    /// <summary>
    /// Uses the single-row read, so the contract found is also described; true whenever that read
    /// returns a contract.
    /// </summary>
    public bool ExistemContratosComCertificado(int certificadoApiId) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.CertificadoApi == certificadoApiId) != null;

    public void AtualizarDadosDdaApi(ContratoBancarioDePagamento contrato)
    {
        // Same pattern for the DDA token, refresh token, validity, last record number and third
        // authentication key; other columns, the non-DDA tokens among them, stay as stored.
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(c => c.Codigo == contrato.Codigo)
            .Set(c => c.DdaTokenApi, contrato.DdaTokenApi)
            .Set(c => c.DdaRefreshTokenApi, contrato.DdaRefreshTokenApi)
            .Set(c => c.DdaValidadeTokenApi, contrato.DdaValidadeTokenApi)
            .Set(c => c.DdaNrUltimoRegistroApi, contrato.DdaNrUltimoRegistroApi)
            .Set(c => c.DdaChaveAutenticacao3Api, contrato.DdaChaveAutenticacao3Api)
            .Update());
    }

    /// <summary>
    /// The selection list: the rows whose field holds the value, under the list's conditions.
    /// </summary>
    public List<ContratoBancarioDePagamento> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        // A null bancoDeDados falls back to the company database, and the expression from
        // ObterExpressao goes through the private ObterPor, so selection-list rows are described
        // too.
        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista));
    }
}
