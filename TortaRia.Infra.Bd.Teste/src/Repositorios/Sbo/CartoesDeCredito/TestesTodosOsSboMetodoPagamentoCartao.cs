/*
 * Integration tests for the card payment-method repository and its selection-list lookup. Each
 * test clears the payment table, inserts the two rows from DadosPagamentoCartaoParaTeste, and
 * reads them back. ConverterParaSboMetodoPagamentoCartao turns the same raw rows into the expected
 * objects, and ValidarSboMetodoPagamentoCartao compares them field by field. Migrations run in the
 * constructor, which xUnit calls for each test, so the table exists before it is cleared.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CartoesDeCredito;

[Collection("TestesMigracoesERepositorios")]
public class TestesTodosOsSboMetodoPagamentoCartao
{
    private readonly ITodosOsSboMetodoPagamentoCartao _todosOsSboMetodoPagamentoCartao;
    private readonly ITodasListaDeSelecao<SboMetodoPagamentoCartao> _todasListaDeSelecaoSboMetodoPagamentoCartao;
    private readonly IBancoDeDadosParaTeste _banco;
    private const string TabelaPagamentoCartao = "OCRP";

    public TestesTodosOsSboMetodoPagamentoCartao(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todosOsSboMetodoPagamentoCartao =
            fixture.Provider.GetRequiredService<ITodosOsSboMetodoPagamentoCartao>()
            ?? throw new Exception("Serviço ITodosOsSboMetodoPagamentoCartao não encontrado");
        _todasListaDeSelecaoSboMetodoPagamentoCartao =
            fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboMetodoPagamentoCartao>>()
            ?? throw new Exception("Serviço ITodasListaDeSelecao<SboMetodoPagamentoCartao> não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_sbo_pagamento_cartao()
    {
        var pagamentosParaInserir = DadosPagamentoCartaoParaTeste.ObterPagamentoCartaoParaTeste();
        var primeiroPagamentoParaInserir = pagamentosParaInserir[0];
        var segundoPagamentoParaInserir = pagamentosParaInserir[1];
        // Expected objects come from the same rows that are inserted, so changing the test data
        // cannot make the expectations drift.
        var primeiroPagamentoEsperado =
            ConverterParaSboMetodoPagamentoCartao(primeiroPagamentoParaInserir);
        var segundoPagamentoEsperado =
            ConverterParaSboMetodoPagamentoCartao(segundoPagamentoParaInserir);

        _banco.LimparTabela(TabelaPagamentoCartao);
        _banco.Inserir(TabelaPagamentoCartao, primeiroPagamentoParaInserir);
        _banco.Inserir(TabelaPagamentoCartao, segundoPagamentoParaInserir);

        var pagamentosNoBanco = _todosOsSboMetodoPagamentoCartao.ObterTodos();

        // The clear leaves exactly the two inserted rows, so the count is 2. Single finds each by
        // code, so the order the repository returns does not matter, and a duplicate code would
        // fail the test.
        Assert.Equal(2, pagamentosNoBanco.Count);
        ValidarSboMetodoPagamentoCartao(
            primeiroPagamentoEsperado,
            pagamentosNoBanco.Single(x => x.Codigo == primeiroPagamentoEsperado.Codigo)
            );
        ValidarSboMetodoPagamentoCartao(
            segundoPagamentoEsperado,
            pagamentosNoBanco.Single(x => x.Codigo == segundoPagamentoEsperado.Codigo)
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_sbo_pagamento_cartao_por_campo_de_pesquisa()
    {
        var pagamentosParaInserir = DadosPagamentoCartaoParaTeste.ObterPagamentoCartaoParaTeste();
        var pagamentoParaInserir1 = pagamentosParaInserir[0];
        var pagamentoParaInserir2 = pagamentosParaInserir[1];
        var descricaoDoSegundoPagamento = pagamentoParaInserir2["CrTypeName"].ToString()!;
        var segundoPagamentoEsperado =
            ConverterParaSboMetodoPagamentoCartao(pagamentoParaInserir2);
        _banco.LimparTabela(TabelaPagamentoCartao);
        _banco.Inserir(TabelaPagamentoCartao, pagamentoParaInserir1);
        _banco.Inserir(TabelaPagamentoCartao, pagamentoParaInserir2);

        // The search value is "Pagamento Cartao Teste 2", which the first row's description does
        // not contain, so exactly one row is expected.
        var pagamentosNoBanco = _todasListaDeSelecaoSboMetodoPagamentoCartao.ObterPor(
            nameof(SboMetodoPagamentoCartao.Descricao),
            descricaoDoSegundoPagamento);

        Assert.Single(pagamentosNoBanco);
        ValidarSboMetodoPagamentoCartao(segundoPagamentoEsperado, pagamentosNoBanco.First());
    }

    /// <summary>
    /// Codes and CreditCard are parsed to int ("1" gives 1, "0" gives 0), while InstalMent stays
    /// the string "1" because Parcelado is compared as text. A non-numeric value would throw
    /// FormatException here, before the database is touched.
    /// </summary>
    private static SboMetodoPagamentoCartao ConverterParaSboMetodoPagamentoCartao(Dictionary<string, object> pagamentoCartao)
    {
        return new SboMetodoPagamentoCartao
        {
            Codigo = int.Parse(pagamentoCartao["CrTypeCode"].ToString()!),
            Descricao = pagamentoCartao["CrTypeName"].ToString()!,
            CartaoId = int.Parse(pagamentoCartao["CreditCard"].ToString()!),
            Parcelado = pagamentoCartao["InstalMent"].ToString()!
        };
    }

    /// <summary>
    /// Checks all four mapped fields, CartaoId and Parcelado included, so a column mapped to the
    /// wrong property fails even when code and description match.
    /// </summary>
    private void ValidarSboMetodoPagamentoCartao(
        SboMetodoPagamentoCartao objetoEsperado,
        SboMetodoPagamentoCartao objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
        Assert.Equal(objetoEsperado.CartaoId, objetoDoBanco.CartaoId);
        Assert.Equal(objetoEsperado.Parcelado, objetoDoBanco.Parcelado);
    }
}
