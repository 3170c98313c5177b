/*
 * Integration tests for the repository that reads accounting journal lines from the OJDT and JDT1
 * tables through its overloads: by transaction, by list of transactions, with a user field, by
 * account and reference dates, and by accounts and period. Each reading test first clears both
 * tables and inserts a fixed set of four headers and five lines, so results depend only on that
 * seed and not on earlier tests. Returned lines are compared with the expected debit line field by
 * field. The collection attribute makes these tests share the xUnit collection and its fixture, so
 * they do not run in parallel with other tests in it.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

/// <summary>
/// Membership in this named collection is what lets xUnit inject TesteFixture into the constructor
/// and keeps these tests from running alongside others that touch the same database.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsLancamentoContabilLinhaDoSapSl
{
    /// <summary>
    /// Passed to LimparTabela and Inserir when seeding; the header table is cleared before the
    /// lines are reinserted.
    /// </summary>
    private const string TabelaDoLancamentoContabil = "OJDT";
    /// <summary>
    /// Also the text the test for a database without these tables expects to find in the exception.
    /// </summary>
    private const string TabelaDaLinhaDoLancamentoContabil = "JDT1";

    /// <summary>
    /// The settled transaction 9001 is seeded with two lines, a debit line and a credit line.
    /// </summary>
    private const int QuantidadeDeLinhasDoLancamentoLiquidado = 2;
    private const int QuantidadeDeLinhasDaContaDoBancoNoPeriodo = 3;
    /// <summary>
    /// On the reversal's reference date both the reversed transaction 9002 and the reversing
    /// transaction 9003 have a line in the bank account.
    /// </summary>
    private const int QuantidadeDeLinhasDaContaDoBancoNaDataDoEstorno = 2;
    /// <summary>
    /// With the period starting on the settled transaction's reference date, only the reversed and
    /// reversal lines remain, so the start date is expected to be exclusive.
    /// </summary>
    private const int QuantidadeDeLinhasRestantesAoExcluirALinhaDaDataInicial = 2;
    /// <summary>
    /// Period start placed before the settled transaction's reference date, so that transaction's
    /// line falls inside the period.
    /// </summary>
    private static readonly DateTime DataAnteriorAoLancamentoLiquidado = new(2026, 03, 09);
    /// <summary>
    /// Period end placed after the reversed transaction's reference date.
    /// </summary>
    private static readonly DateTime DataPosteriorAoLancamentoEstornado = new(2026, 03, 31);

    /// <summary>
    /// User field name passed to ObterComCampoDeUsuario; the value read back is looked up in
    /// CamposDeUsuario under this same key.
    /// </summary>
    private const string CampoDeUsuarioDeInformacaoDeCobranca = "U_InformacaoCobranca";

    private readonly TodosOsLancamentoContabilLinhaDoSapSl _todosOsLancamentoContabilLinhaDoSapSl;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Nullable because CompanyDb may be empty in the connection settings; it feeds the local
    /// company used by the tests that pass an explicit company.
    /// </summary>
    private readonly string? _bancoDeDadosDaEmpresa;
    /// <summary>
    /// Add-on database that has no journal tables, used to make a query fail on purpose.
    /// </summary>
    private readonly string _bancoDeDadosSemAsTabelasDoSap;

    /// <summary>
    /// xUnit builds a new instance for every test, so the migrations run again before each test and
    /// the services come fresh from the fixture's provider.
    /// </summary>
    public TesteTodosOsLancamentoContabilLinhaDoSapSl(TesteFixture fixture)
    {
        // Migrations must run before any seeding or query, otherwise the tables the tests clear
        // and fill might not exist.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsLancamentoContabilLinhaDoSapSl = fixture.Provider.GetRequiredService<TodosOsLancamentoContabilLinhaDoSapSl>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_transacao_contabil()
    {
        // Seeding comes before every read so the expected counts refer only to the fixed seed
        // rows.
        SemearLancamentosELinhas();

        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(9001);

        Assert.Equal(QuantidadeDeLinhasDoLancamentoLiquidado, resultado.Count);
        ValidarLancamentoContabilLinha(linhaEsperada, resultado.First(linha => linha.LinhaId == 0));
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_as_linhas_de_uma_transacao_inexistente()
    {
        SemearLancamentosELinhas();
        // Negative id that none of the seeded transactions uses.
        const int transacaoInexistente = -1;

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(transacaoInexistente);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_estourar_ao_obter_as_linhas_de_uma_empresa_local_sem_as_tabelas_do_sap()
    {
        // No seeding here: the company points at the add-on database, where the journal tables are
        // absent.
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosSemAsTabelasDoSap);

        var excecao = Record.Exception(() => _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(9001, empresaLocal));

        Assert.NotNull(excecao);
        // ToString includes inner exceptions and the message text, so the table name is found even
        // when the database error is wrapped.
        Assert.Contains(TabelaDaLinhaDoLancamentoContabil, excecao.ToString());
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_lista_de_transacoes_contabeis()
    {
        SemearLancamentosELinhas();
        var transacoes = new List<int>
        {
            9002,
            9003
        };

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(transacoes);

        // One line is seeded for each of transactions 9002 and 9003, so two lines are expected.
        Assert.Equal(transacoes.Count, resultado.Count);
        // Guards against the query returning lines of transactions that were not requested.
        Assert.All(resultado, linha => Assert.Contains(linha.TransacaoId, transacoes));
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_lista_de_transacoes_da_empresa_local_informada()
    {
        SemearLancamentosELinhas();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
        var transacoes = new List<int> { 9001 };
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(transacoes, empresaLocal);

        Assert.Equal(QuantidadeDeLinhasDoLancamentoLiquidado, resultado.Count);
        ValidarLancamentoContabilLinha(linhaEsperada, resultado.First(linha => linha.LinhaId == 0));
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_as_linhas_de_uma_lista_de_transacoes_vazia()
    {
        SemearLancamentosELinhas();

        // An empty id list must yield an empty result rather than all lines or an error.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(new List<int>());

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_a_linha_com_o_campo_de_usuario_preenchido()
    {
        SemearLancamentosELinhas();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();

        var linhaDoBanco = _todosOsLancamentoContabilLinhaDoSapSl.ObterComCampoDeUsuario(empresaLocal, 9001, 0, CampoDeUsuarioDeInformacaoDeCobranca);

        Assert.NotNull(linhaDoBanco);
        ValidarLancamentoContabilLinha(linhaEsperada, linhaDoBanco);
        // The cast assumes CamposDeUsuario is a Dictionary<string, object>; any other type throws
        // InvalidCastException and fails the test.
        Assert.Equal("COB-9001", ((Dictionary<string, object>)linhaDoBanco.CamposDeUsuario)[CampoDeUsuarioDeInformacaoDeCobranca]);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_com_campo_de_usuario_uma_linha_inexistente()
    {
        SemearLancamentosELinhas();
        var empresaLocal = DadosDeEmpresaLocalParaTeste.ObterEmpresaLocal(_bancoDeDadosDaEmpresa);

        var linhaDoBanco = _todosOsLancamentoContabilLinhaDoSapSl.ObterComCampoDeUsuario(empresaLocal, 9001, 99, CampoDeUsuarioDeInformacaoDeCobranca);

        Assert.Null(linhaDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_uma_conta_contabil_nas_datas_de_referencia()
    {
        SemearLancamentosELinhas();
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();

        // With false for the last argument, already reconciled lines are not filtered out, and
        // only the debit line of 9001 falls on that account and date.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor("1.1.01.001", new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado }, false);

        Assert.Single(resultado);
        ValidarLancamentoContabilLinha(linhaEsperada, resultado.First());
    }

    [Fact]
    public void Deve_excluir_a_linha_ja_conciliada_ao_obter_por_conta_contabil_sem_conciliacao()
    {
        SemearLancamentosELinhas();

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor("2.1.01.001", new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado }, true);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_trazer_as_linhas_do_lancamento_estornado_e_do_lancamento_de_estorno_por_conta_contabil()
    {
        SemearLancamentosELinhas();

        // The reversal's reference date is used, so both the reversed entry and the entry that
        // reverses it must appear.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor("1.1.01.001", new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoEstornado }, false);

        Assert.Equal(QuantidadeDeLinhasDaContaDoBancoNaDataDoEstorno, resultado.Count);
        Assert.Contains(resultado, linha => linha.TransacaoId == 9002);
        Assert.Contains(resultado, linha => linha.TransacaoId == 9003);
    }

    [Fact]
    public void Deve_filtrar_pelos_documentos_de_referencia_ao_obter_por_conta_contabil_e_documentos()
    {
        SemearLancamentosELinhas();
        var linhaEsperada = DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado();

        // The extra array restricts the result to lines whose reference document is in it; NF-1001
        // matches only the debit line of 9001.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor("1.1.01.001", new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado }, new[] { "NF-1001" }, false);

        Assert.Single(resultado);
        ValidarLancamentoContabilLinha(linhaEsperada, resultado.First());
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_por_documentos_de_referencia_sem_correspondencia()
    {
        SemearLancamentosELinhas();

        // A document that no seeded line uses empties the result even though account and date
        // match.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor("1.1.01.001", new List<DateTime> { DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado }, new[] { "NF-0000" }, false);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_das_contas_contabeis_dentro_do_periodo()
    {
        SemearLancamentosELinhas();
        // The second account has no seeded lines, so every returned line must belong to the first
        // one.
        var contasContabeis = new List<string> { "1.1.01.001", "9.9.99.999" };

        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(contasContabeis, DataAnteriorAoLancamentoLiquidado, DataPosteriorAoLancamentoEstornado);

        Assert.Equal(QuantidadeDeLinhasDaContaDoBancoNoPeriodo, resultado.Count);
        Assert.All(resultado, linha => Assert.Equal("1.1.01.001", linha.ContaContabil));
    }

    [Fact]
    public void Deve_excluir_a_linha_lancada_exatamente_na_data_inicial_do_periodo()
    {
        SemearLancamentosELinhas();
        var contasContabeis = new List<string> { "1.1.01.001" };

        // Start date equals the settled transaction's reference date; its line is expected to be
        // excluded, showing the lower bound is not inclusive.
        var resultado = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(contasContabeis, DadosDeLancamentoContabilParaTeste.DataDeReferenciaDoLancamentoLiquidado, DataPosteriorAoLancamentoEstornado);

        Assert.Equal(QuantidadeDeLinhasRestantesAoExcluirALinhaDaDataInicial, resultado.Count);
        Assert.DoesNotContain(resultado, linha => linha.TransacaoId == 9001);
    }

    /// <summary>
    /// Clears both tables before inserting, so repeated calls across tests always leave the same
    /// four headers and five lines.
    /// </summary>
    private void SemearLancamentosELinhas()
    {
        _banco.LimparTabela(TabelaDoLancamentoContabil);
        _banco.LimparTabela(TabelaDaLinhaDoLancamentoContabil);

        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoLiquidado());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoEstornado());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoDeEstorno());
        _banco.Inserir(TabelaDoLancamentoContabil, DadosDeLancamentoContabilParaTeste.ObterColunasDoLancamentoForaDoPeriodo());

        // Lines are inserted after their headers; every line belongs to one of the four
        // transactions seeded above.
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeDebito());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDeCredito());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDoLancamentoEstornado());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaDoLancamentoDeEstorno());
        _banco.Inserir(TabelaDaLinhaDoLancamentoContabil, DadosDeLancamentoContabilLinhaParaTeste.ObterColunasDaLinhaForaDoPeriodo());
    }

    /// <summary>
    /// Compares every mapped column except CamposDeUsuario, which the user field test checks on its
    /// own; any mismatch reports the first differing field.
    /// </summary>
    private void ValidarLancamentoContabilLinha(LancamentoContabilLinha objetoEsperado, LancamentoContabilLinha objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
        Assert.Equal(objetoEsperado.LinhaId, objetoDoBanco.LinhaId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
        Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
        Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
        Assert.Equal(objetoEsperado.SaldoDebito, objetoDoBanco.SaldoDebito);
        Assert.Equal(objetoEsperado.SaldoCredito, objetoDoBanco.SaldoCredito);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
        Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
        Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.CentroDeCusto, objetoDoBanco.CentroDeCusto);
        Assert.Equal(objetoEsperado.CentroDeCusto2, objetoDoBanco.CentroDeCusto2);
        Assert.Equal(objetoEsperado.CentroDeCusto3, objetoDoBanco.CentroDeCusto3);
        Assert.Equal(objetoEsperado.CentroDeCusto4, objetoDoBanco.CentroDeCusto4);
        Assert.Equal(objetoEsperado.CentroDeCusto5, objetoDoBanco.CentroDeCusto5);
        Assert.Equal(objetoEsperado.ExtratoCodigo, objetoDoBanco.ExtratoCodigo);
        Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
        Assert.Equal(objetoEsperado.Natureza, objetoDoBanco.Natureza);
        Assert.Equal(objetoEsperado.ContaContrapartida, objetoDoBanco.ContaContrapartida);
        Assert.Equal(objetoEsperado.LinhaOrigem, objetoDoBanco.LinhaOrigem);
        Assert.Equal(objetoEsperado.Fechado, objetoDoBanco.Fechado);
        Assert.Equal(objetoEsperado.TipoLinha, objetoDoBanco.TipoLinha);
        Assert.Equal(objetoEsperado.Referencia1, objetoDoBanco.Referencia1);
        Assert.Equal(objetoEsperado.Referencia2, objetoDoBanco.Referencia2);
        Assert.Equal(objetoEsperado.Referencia3, objetoDoBanco.Referencia3);
        Assert.Equal(objetoEsperado.InformacaoCobranca, objetoDoBanco.InformacaoCobranca);
        Assert.Equal(objetoEsperado.TipoImposto, objetoDoBanco.TipoImposto);
        Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
        Assert.Equal(objetoEsperado.ValorDebitoEstrangeiro, objetoDoBanco.ValorDebitoEstrangeiro);
        Assert.Equal(objetoEsperado.SaldoEstrangeiro, objetoDoBanco.SaldoEstrangeiro);
        Assert.Equal(objetoEsperado.ValorCreditoEstrangeiro, objetoDoBanco.ValorCreditoEstrangeiro);
    }
}
