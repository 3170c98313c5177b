/*
 * Integration tests for the ledger-account repository and its selection-list query, run against
 * the test database table named below. Every test follows the same order: clear the table, insert
 * rows from the shared dictionary-based test data, call one query, then compare what comes back
 * with objects built from those same rows. ObterContaContabilEsperada turns a row into the
 * expected object, and ValidarContaContabil checks it property by property. Because all tests
 * write to one shared table, each one must clear the table before inserting, or rows left by an
 * earlier test would break the counts and Single lookups.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasContabils;

/// <summary>
/// xUnit does not run tests in the same named collection in parallel. This matters because every
/// test here wipes and refills the same table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboContaContabil
{
    /// <summary>
    /// Repository under test, covering lookups by code, by list of codes, by branch, and listing
    /// everything.
    /// </summary>
    private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
    /// <summary>
    /// Generic selection-list query for ledger accounts, searching by a property name and value or
    /// by a list of conditions.
    /// </summary>
    private readonly ITodasListaDeSelecao<ContaContabilDoSap> _todasListaDeSelecaoContaContabil;
    /// <summary>
    /// Test-database helper used only to clear the table and insert raw rows keyed by column name.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Configured company database name. It is passed to every overload that takes a database
    /// explicitly.
    /// </summary>
    private readonly string _bancoDeDados;

    /// <summary>
    /// Table that both the helper and the queried repository must use. Clearing and inserting
    /// anywhere else would leave the queries reading stale data.
    /// </summary>
    private const string TabelaContaContabil = "OACT";

    /// <summary>
    /// xUnit builds a new instance of this class for each test, so the migrations below run before
    /// every test and the table always exists before it is cleared.
    /// </summary>
    public TestesTodosOsSboContaContabil(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todasAsContaContabilDoSap = fixture.Provider.GetRequiredService<ITodasAsContaContabilDoSap>()
            ?? throw new Exception("Serviço ITodasAsContaContabilDoSap não encontrado");

        _todasListaDeSelecaoContaContabil = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<ContaContabilDoSap>>()
            ?? throw new Exception("Serviço ITodasListaDeSelecao<ContaContabilDoSap> não encontrado");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()
            ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");

        // Reads the database name from the connection settings. The "informando_o_BancoDeDados"
        // tests use it to exercise the explicit-database path.
        _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
            ?? throw new Exception("CompanyDb não configurado");
    }

    #region ObterPor(string codigo, string? bancoDeDados = null)

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_pelo_Codigo()
    {
        // First() throws if the shared test data is empty, so the data set must hold at least one
        // row.
        var contaContabil = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste().First();
        var codigoDaContaContabil = contaContabil["AcctCode"].ToString();

        var resultadoEsperado = ObterContaContabilEsperada(contaContabil);

        // Clearing first means the table holds exactly the inserted row, so a non-null result can
        // only come from this insert.
        _banco.LimparTabela(TabelaContaContabil);
        _banco.Inserir(TabelaContaContabil, contaContabil);

        // The null-forgiving operator is needed because object.ToString() is declared as possibly
        // returning null.
        var resultado = _todasAsContaContabilDoSap.ObterPor(codigoDaContaContabil!);

        Assert.NotNull(resultado);
        ValidarContaContabil(resultadoEsperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_pelo_Codigo_informando_o_BancoDeDados()
    {
        var contaContabil = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste().First();
        var codigoDaContaContabil = contaContabil["AcctCode"].ToString();

        var resultadoEsperado = ObterContaContabilEsperada(contaContabil);

        _banco.LimparTabela(TabelaContaContabil);
        _banco.Inserir(TabelaContaContabil, contaContabil);

        var resultado = _todasAsContaContabilDoSap.ObterPor(codigoDaContaContabil!, _bancoDeDados);

        Assert.NotNull(resultado);
        ValidarContaContabil(resultadoEsperado, resultado);
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_nula_ao_buscar_por_Codigo_inexistente()
    {
        var contaContabil = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste().First();

        _banco.LimparTabela(TabelaContaContabil);
        _banco.Inserir(TabelaContaContabil, contaContabil);

        // The table holds one real row, so a null here shows that the code filter excludes
        // non-matching rows, not just that the table is empty. This relies on "-1" not being an
        // AcctCode in the test data.
        var resultado = _todasAsContaContabilDoSap.ObterPor("-1");
        
        Assert.Null(resultado);
    }

    #endregion

    #region ObterPor(List<string> codigos, string? bancoDeDados = null)

    [Fact]
    public void Deve_ser_possivel_obter_ContasContabeis_pelos_Codigos()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        // Collects the code of every test row so a single call should return the whole data set.
        var codigosDasContasContabeis = contasContabeis.Select(c => c["AcctCode"].ToString()!).ToList();

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        var resultado = _todasAsContaContabilDoSap.ObterPor(codigosDasContasContabeis);
        
        Assert.NotNull(resultado);
        // Matching the count, together with the per-code Single below, means each inserted row
        // comes back exactly once. Single throws if a code is missing or appears twice.
        Assert.Equal(contasContabeis.Count, resultado!.Count);

        foreach (var contaParaTeste in contasContabeis)
        {
            var resultadoEsperado = ObterContaContabilEsperada(contaParaTeste);
            var resultadoConta = resultado.Single(x => x.Codigo == resultadoEsperado.Codigo);
            ValidarContaContabil(resultadoEsperado, resultadoConta);
        }
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContasContabeis_pelos_Codigos_informando_o_BancoDeDados()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        var codigosDasContasContabeis = contasContabeis.Select(c => c["AcctCode"].ToString()!).ToList();

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        var resultado = _todasAsContaContabilDoSap.ObterPor(codigosDasContasContabeis, _bancoDeDados);
        
        Assert.NotNull(resultado);
        Assert.Equal(contasContabeis.Count, resultado!.Count);

        foreach (var contaParaTeste in contasContabeis)
        {
            var resultadoEsperado = ObterContaContabilEsperada(contaParaTeste);
            var resultadoConta = resultado.Single(x => x.Codigo == resultadoEsperado.Codigo);
            ValidarContaContabil(resultadoEsperado, resultadoConta);
        }        
    }

    [Fact]
    public void Deve_ser_possivel_obter_lista_vazia_ao_buscar_ContasContabeis_por_Codigos_inexistentes()
    {
        // A list holding only an unknown code. The query must return an empty list rather than
        // null.
        List<string> codigosDasContasContabeis = new() { "-1" } ;
        var contaContabil = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste().First();

        _banco.LimparTabela(TabelaContaContabil);
        _banco.Inserir(TabelaContaContabil, contaContabil);

        var resultado = _todasAsContaContabilDoSap.ObterPor(codigosDasContasContabeis);
        
        Assert.NotNull(resultado);
        Assert.Empty(resultado);
    }

    #endregion

    #region ObterTodosPor(string? bancoDeDados)

    [Fact]
    public void Deve_ser_possivel_obter_Todas_as_ContasContabeis()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        // Called without a database name, so the repository's default database is used.
        var resultado = _todasAsContaContabilDoSap.ObterTodosPor();
        
        Assert.NotNull(resultado);
        Assert.Equal(contasContabeis.Count, resultado!.Count);

        foreach (var contaParaTeste in contasContabeis)
        {
            var resultadoEsperado = ObterContaContabilEsperada(contaParaTeste);
            var resultadoConta = resultado.Single(x => x.Codigo == resultadoEsperado.Codigo);
            ValidarContaContabil(resultadoEsperado, resultadoConta);
        }        
    }

    [Fact]
    public void Deve_ser_possivel_obter_Todas_as_ContasContabeis_informando_o_BancoDeDados()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        var resultado = _todasAsContaContabilDoSap.ObterTodosPor(_bancoDeDados);
        
        Assert.NotNull(resultado);
        Assert.Equal(contasContabeis.Count, resultado!.Count);

        foreach (var contaParaTeste in contasContabeis)
        {
            var resultadoEsperado = ObterContaContabilEsperada(contaParaTeste);
            var resultadoConta = resultado.Single(x => x.Codigo == resultadoEsperado.Codigo);
            ValidarContaContabil(resultadoEsperado, resultadoConta);
        }        
    }

    #endregion

    #region ObterPorFilial(List<int> codigosDasFiliais, string? bancoDeDados)

    [Fact]
    public void Deve_ser_possivel_obter_ContasContabeis_por_Filial()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        var primeiraContaParaTeste = contasContabeis.First();

        // The (int) cast unboxes the stored value, so BPLId must be held as a boxed int in the
        // test data, or an InvalidCastException is thrown.
        var codigoDaFilial = (int)primeiraContaParaTeste["BPLId"];
        var resultadoEsperado = ObterContaContabilEsperada(primeiraContaParaTeste);

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        var resultado = _todasAsContaContabilDoSap.ObterPorFilial(new List<int>{ codigoDaFilial });
        
        Assert.NotNull(resultado);
        // Expects exactly one account for that branch, so the test data must give the first row a
        // BPLId that no other row shares.
        Assert.Single(resultado);

        ValidarContaContabil(resultadoEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContasContabeis_por_Filial_informando_o_BancoDeDados()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        var primeiraContaParaTeste = contasContabeis.First();

        var codigoDaFilial = (int)primeiraContaParaTeste["BPLId"];
        var resultadoEsperado = ObterContaContabilEsperada(primeiraContaParaTeste);

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        var resultado = _todasAsContaContabilDoSap.ObterPorFilial(new List<int>{ codigoDaFilial }, _bancoDeDados);
        
        Assert.NotNull(resultado);
        Assert.Single(resultado);

        ValidarContaContabil(resultadoEsperado, resultado.First());
    }

    #endregion

    #region ObterPor(string nomeDaPropriedade, string valorDePesquisa, List ...)

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_pela_lista_de_selecao_usando_campo_de_pesquisa()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        
        var primeiraContaParaTeste = contasContabeis.First();
        var resultadoEsperado = ObterContaContabilEsperada(primeiraContaParaTeste);

        // The search value is the first row's account name. Assert.Single below then requires that
        // only this row matches the search.
        var valorDePesquisa = primeiraContaParaTeste["AcctName"].ToString()!;

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        // "Nome" names the property on ContaContabilDoSap, not the column. The selection list is
        // expected to translate it to AcctName.
        var resultado = _todasListaDeSelecaoContaContabil.ObterPor("Nome", valorDePesquisa);
        
        Assert.NotNull(resultado);
        Assert.Single(resultado);
        ValidarContaContabil(resultadoEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_pela_lista_de_selecao_usando_condicao()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        
        // Single() throws unless exactly one test row has ActType "I", so the data set must keep
        // that type unique.
        var resultadoEsperado = contasContabeis
            .Where(conta => conta["ActType"].ToString() == "I")
            .Select(ObterContaContabilEsperada)
            .Single();

        // A single equality condition on the Tipo property, which ObterContaContabilEsperada fills
        // from ActType.
        List<CondicaoListaDeSelecao> condicoes = new()
        {
            new CondicaoListaDeSelecao()
            {
                Propriedade = "Tipo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = "I"
            }
        };

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        // Empty search field and value leave the condition list as the only filter. The result
        // then should be the single row of type "I".
        var resultado = _todasListaDeSelecaoContaContabil.ObterPor(string.Empty, string.Empty, condicoes);
        
        Assert.NotNull(resultado);
        Assert.Single(resultado);

        ValidarContaContabil(resultadoEsperado, resultado.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_ContaContabil_pela_lista_de_selecao_informando_o_BancoDeDados()
    {
        var contasContabeis = DadosDeSboContaContabilParaTeste.ObterContasContabeisParaTeste();
        
        var primeiraContaParaTeste = contasContabeis.First();
        var resultadoEsperado = ObterContaContabilEsperada(primeiraContaParaTeste);

        var valorDePesquisa = primeiraContaParaTeste["AcctName"].ToString()!;

        _banco.LimparTabela(TabelaContaContabil);
        contasContabeis.ForEach(conta => _banco.Inserir(TabelaContaContabil, conta));

        // The named argument skips the conditions parameter so the database name can be passed on
        // its own.
        var resultado = _todasListaDeSelecaoContaContabil.ObterPor("Nome", valorDePesquisa, bancoDeDados: _bancoDeDados);
        
        Assert.NotNull(resultado);
        Assert.Single(resultado);
        ValidarContaContabil(resultadoEsperado, resultado.First());
    }

    #endregion

    #region Funções uteis para os testes

    /// <summary>
    /// Builds the expected account from a raw row using the same column-to-property mapping the
    /// repository is expected to apply. A missing key throws KeyNotFoundException. The (int) and
    /// (double) casts need exactly those boxed types. A null value under a ToString() key throws
    /// NullReferenceException. The "as DateTime?" conversions give null for anything that is not a
    /// DateTime, such as DBNull, so rows may leave those date columns empty.
    /// </summary>
    private static ContaContabilDoSap ObterContaContabilEsperada(Dictionary<string, object> contaParaTeste) =>
        new()
        {
            Codigo = contaParaTeste["AcctCode"].ToString()!,
            Nome = contaParaTeste["AcctName"].ToString()!,
            Nivel = (int)contaParaTeste["Levels"],
            Tipo = contaParaTeste["ActType"].ToString()!,
            Ativo = contaParaTeste["ValidFor"].ToString()!,
            DataInicioAtivacao = contaParaTeste["ValidFrom"] as DateTime?,
            DataFimAtivacao = contaParaTeste["ValidTo"] as DateTime?,
            Inativo = contaParaTeste["FrozenFor"].ToString()!,
            DataInicioInativacao = contaParaTeste["FrozenFrom"] as DateTime?,
            DataFimInativacao = contaParaTeste["FrozenTo"] as DateTime?,
            Saldo = (double)contaParaTeste["CurrTotal"],
            CodigoFilial = (int)contaParaTeste["BPLId"],
            CnpjFilial = contaParaTeste["VATRegNum"].ToString()!,
            RelevanteNoFluxoDeCaixa = contaParaTeste["CfwRlvnt"].ToString()!,
            ContaControle = contaParaTeste["LocManTran"].ToString()!,
            ContaTitulo = contaParaTeste["Postable"].ToString()!,
            ContaCaixa = contaParaTeste["Finanse"].ToString()!,
            Moeda = contaParaTeste["ActCurr"].ToString()!,
            IdDaContaNoSap = contaParaTeste["ActId"].ToString()!
        };

    /// <summary>
    /// Compares every mapped property, so a mapping error on any single column fails the test with
    /// that property's assertion. Saldo is compared as an exact double, so the value read back must
    /// round-trip with no change.
    /// </summary>
    private void ValidarContaContabil(ContaContabilDoSap contaEsperada, ContaContabilDoSap resultado)
    {
        Assert.Equal(contaEsperada.Codigo, resultado.Codigo);
        Assert.Equal(contaEsperada.Nome, resultado.Nome);
        Assert.Equal(contaEsperada.Nivel, resultado.Nivel);
        Assert.Equal(contaEsperada.Tipo, resultado.Tipo);
        Assert.Equal(contaEsperada.Ativo, resultado.Ativo);
        Assert.Equal(contaEsperada.DataInicioAtivacao, resultado.DataInicioAtivacao);
        Assert.Equal(contaEsperada.DataFimAtivacao, resultado.DataFimAtivacao);
        Assert.Equal(contaEsperada.Inativo, resultado.Inativo);
        Assert.Equal(contaEsperada.DataInicioInativacao, resultado.DataInicioInativacao);
        Assert.Equal(contaEsperada.DataFimInativacao, resultado.DataFimInativacao);
        Assert.Equal(contaEsperada.Saldo, resultado.Saldo);
        Assert.Equal(contaEsperada.CodigoFilial, resultado.CodigoFilial);
        Assert.Equal(contaEsperada.CnpjFilial, resultado.CnpjFilial);
        Assert.Equal(contaEsperada.RelevanteNoFluxoDeCaixa, resultado.RelevanteNoFluxoDeCaixa);
        Assert.Equal(contaEsperada.ContaControle, resultado.ContaControle);
        Assert.Equal(contaEsperada.ContaTitulo, resultado.ContaTitulo);
        Assert.Equal(contaEsperada.ContaCaixa, resultado.ContaCaixa);
        Assert.Equal(contaEsperada.Moeda, resultado.Moeda);
        Assert.Equal(contaEsperada.IdDaContaNoSap, resultado.IdDaContaNoSap);
    }
    #endregion
}
