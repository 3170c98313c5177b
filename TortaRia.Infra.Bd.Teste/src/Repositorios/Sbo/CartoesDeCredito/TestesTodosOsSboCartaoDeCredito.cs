/*
 * Integration tests for the credit-card repository and its selection-list lookup against a test
 * database. Each test first clears the card table and inserts raw rows from
 * DadosCartaoDeCreditoParaTeste through IBancoDeDadosParaTeste. It then reads them back through
 * ITodosOsSboCartaoDeCredito or ITodasListaDeSelecao, and compares code, description and account
 * with expected objects built from the same rows. The clear-then-insert order keeps each test
 * independent of rows that other tests in the shared database left behind.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CartoesDeCredito;

/// <summary>
/// xUnit does not run classes in the same collection in parallel, so tests that clear and fill
/// shared tables cannot interleave.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboCartaoDeCredito
{
    private readonly ITodosOsSboCartaoDeCredito _todosOsSboCartaoDeCredito;
    private readonly ITodasListaDeSelecao<SboCartaoDeCredito> _todasListaDeSelecaoSboCartaoDeCredito;
    private readonly IBancoDeDadosParaTeste _banco;
    private const string TabelaCartaoDeCredito = "OCRC";

    public TestesTodosOsSboCartaoDeCredito(TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so migrations run before every test and the
        // card table exists before any clear or insert.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsSboCartaoDeCredito =
            fixture.Provider.GetRequiredService<ITodosOsSboCartaoDeCredito>()
            ?? throw new Exception("Serviço ITodosOsSboCartaoDeCredito não encontrado");
        _todasListaDeSelecaoSboCartaoDeCredito =
            fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboCartaoDeCredito>>()
            ?? throw new Exception("Serviço ITodasListaDeSelecao<SboCartaoDeCredito> não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_cartao_de_credito_pelo_codigo()
    {
        var cartaoParaInserir = DadosCartaoDeCreditoParaTeste.ObterCartaoDeCreditoParaTeste().First();
        // The row stores "1" as a string; parsing gives 1, which matches the int Codigo and the
        // ObterPor(int) argument.
        var codigoDoCartao = int.Parse(cartaoParaInserir["CreditCard"].ToString()!);
        var cartaoDeCreditoEsperado = new SboCartaoDeCredito
        {
            Codigo = codigoDoCartao,
            Descricao = cartaoParaInserir["CardName"].ToString()!,
            ContaContabil = cartaoParaInserir["AcctCode"].ToString()!
        };
        // Clearing first leaves exactly the inserted row, so the lookup cannot pick up data from
        // another test.
        _banco.LimparTabela(TabelaCartaoDeCredito);
        _banco.Inserir(TabelaCartaoDeCredito, cartaoParaInserir);

        var cartaoDeCreditoDoBanco = _todosOsSboCartaoDeCredito.ObterPor(codigoDoCartao);

        Assert.NotNull(cartaoDeCreditoDoBanco);
        ValidarCartaoDeCredito(cartaoDeCreditoEsperado, cartaoDeCreditoDoBanco);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_cartao_de_credito_por_codigo_inexistente()
    {
        _banco.LimparTabela(TabelaCartaoDeCredito);

        // The table is empty and codes in the data are positive, so -1 matches nothing and the
        // repository must return null rather than throw.
        var cartaoDeCreditoDoBanco = _todosOsSboCartaoDeCredito.ObterPor(-1);
        Assert.Null(cartaoDeCreditoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_cartao_de_credito_por_uma_lista_de_codigos()
    {
        var cartoesParaInserir = DadosCartaoDeCreditoParaTeste.ObterCartaoDeCreditoParaTeste();
        var primeiroCartaoParaInserir = cartoesParaInserir[0];
        var segundoCartaoParaInserir = cartoesParaInserir[1];
        var codigoDoPrimeiroCartao = int.Parse(primeiroCartaoParaInserir["CreditCard"].ToString()!);
        var codigoDoSegundoCartao = int.Parse(segundoCartaoParaInserir["CreditCard"].ToString()!);
        var primeiroCartaoDeCreditoEsperado = new SboCartaoDeCredito
        {
            Codigo = codigoDoPrimeiroCartao,
            Descricao = primeiroCartaoParaInserir["CardName"].ToString()!,
            ContaContabil = primeiroCartaoParaInserir["AcctCode"].ToString()!
        };
        var segundoCartaoDeCreditoEsperado = new SboCartaoDeCredito
        {
            Codigo = codigoDoSegundoCartao,
            Descricao = segundoCartaoParaInserir["CardName"].ToString()!,
            ContaContabil = segundoCartaoParaInserir["AcctCode"].ToString()!
        };

        _banco.LimparTabela(TabelaCartaoDeCredito);
        _banco.Inserir(TabelaCartaoDeCredito, primeiroCartaoParaInserir);
        _banco.Inserir(TabelaCartaoDeCredito, segundoCartaoParaInserir);

        // Both codes, 1 and 2, go in one query to exercise the list overload.
        var codigosParaPesquisa = new List<int> { codigoDoPrimeiroCartao, codigoDoSegundoCartao };
        var cartoesDoBanco = _todosOsSboCartaoDeCredito.ObterPor(codigosParaPesquisa);

        // The count of 2, together with Single below, requires each code to come back exactly once
        // in whatever order the repository returns them.
        Assert.Equal(cartoesParaInserir.Count, cartoesDoBanco.Count);

        ValidarCartaoDeCredito(
            primeiroCartaoDeCreditoEsperado,
            cartoesDoBanco.Single(x => x.Codigo == codigoDoPrimeiroCartao)
                );

        ValidarCartaoDeCredito(
            segundoCartaoDeCreditoEsperado,
            cartoesDoBanco.Single(x => x.Codigo == codigoDoSegundoCartao)
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_cartoes_de_credito()
    {
        var cartaoParaInserir = DadosCartaoDeCreditoParaTeste.ObterCartaoDeCreditoParaTeste().First();
        var codigoDoCartao = int.Parse(cartaoParaInserir["CreditCard"].ToString()!);
        var cartaoDeCreditoEsperado = new SboCartaoDeCredito
        {
            Codigo = codigoDoCartao,
            Descricao = cartaoParaInserir["CardName"].ToString()!,
            ContaContabil = cartaoParaInserir["AcctCode"].ToString()!
        };

        // After the clear only this one row exists, so ObterTodos must return exactly it.
        _banco.LimparTabela(TabelaCartaoDeCredito);
        _banco.Inserir(TabelaCartaoDeCredito, cartaoParaInserir);

        var cartoesDoBanco = _todosOsSboCartaoDeCredito.ObterTodos();

        Assert.Single(cartoesDoBanco);
        ValidarCartaoDeCredito(cartaoDeCreditoEsperado, cartoesDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_cartao_de_credito_por_campo_de_pesquisa()
    {
        var cartoesParaInserir = DadosCartaoDeCreditoParaTeste.ObterCartaoDeCreditoParaTeste();
        var cartaoParaInserir1 = cartoesParaInserir[0];
        var cartaoParaInserir2 = cartoesParaInserir[1];
        var descricaoDoSegundoCartao = cartaoParaInserir2["CardName"].ToString()!;
        var cartaoDeCreditoEsperado = new SboCartaoDeCredito
        {
            Codigo = int.Parse(cartaoParaInserir2["CreditCard"].ToString()!),
            Descricao = descricaoDoSegundoCartao,
            ContaContabil = cartaoParaInserir2["AcctCode"].ToString()!
        };
        _banco.LimparTabela(TabelaCartaoDeCredito);
        _banco.Inserir(TabelaCartaoDeCredito, cartaoParaInserir1);
        _banco.Inserir(TabelaCartaoDeCredito, cartaoParaInserir2);

        // The lookup is by property name, Descricao, with value "Cartao Teste 2"; the first card's
        // "Cartao Teste" does not contain that value, so only the second card should come back.
        var cartoesDoBanco = _todasListaDeSelecaoSboCartaoDeCredito.ObterPor(
            nameof(SboCartaoDeCredito.Descricao),
            descricaoDoSegundoCartao);

        Assert.Single(cartoesDoBanco);
        ValidarCartaoDeCredito(cartaoDeCreditoEsperado, cartoesDoBanco.First());
    }

    /// <summary>
    /// Compares the three fields one by one, so the check does not depend on how SboCartaoDeCredito
    /// implements equality.
    /// </summary>
    private void ValidarCartaoDeCredito(
        SboCartaoDeCredito objetoEsperado,
        SboCartaoDeCredito objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
    }
}
