/*
 * Exercises the contract payment method repository against a test database. Each test empties the
 * table and inserts one record from DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste. It then
 * reads the record back through ObterTodos, ObterPor or ObterPorContrato and checks the stored
 * fields. The update and removal tests first fetch the stored row to learn its Codigo, then pass
 * it to Atualizar or Remover. Because the table is cleared at the start of each test, not the end,
 * Assert.Single and Assert.Empty count only that test's rows.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

/// <summary>
/// Tests in one xUnit collection share its fixture and do not run in parallel with each other. This
/// keeps one test clearing the table from disturbing another mid-run.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsFormasDePagamentoDoContratoDePagamento
{
    private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Name of the table emptied before each test. It must be the table the repository writes to,
    /// or rows left behind break the single-row assertions.
    /// </summary>
    private const string TabelaFormasDePagamentoDoContrato = "IV_IB_FormasDePagamentoDoContratoDePagamento";

    public TesteTodasAsFormasDePagamentoDoContratoDePagamento(TesteFixture fixture)
    {
        // Both services come from the shared fixture's provider. GetRequiredService throws if the
        // service is not registered.
        _todasAsFormasDePagamentoDoContratoDePagamento =
            fixture.Provider.GetRequiredService<ITodasAsFormasDePagamentoDoContratoDePagamento>()
            ?? throw new Exception("Serviço ITodasAsFormasDePagamentoDoContratoDePagamento não encontrados");
        
        _banco = fixture.Provider
            .GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_formas_de_pagamento()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        var formaDePagamentoEsperada =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste.ObterFormaDePagamento(
                codigoDoContrato: 1,
                formaDePagamento: "TED",
                meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamentoEsperada);

        var formaDePagamentoDoBanco =
            _todasAsFormasDePagamentoDoContratoDePagamento.ObterTodos();

        // Exactly one row shows both that the insert happened and that no earlier row survived the
        // clearing.
        Assert.Single(formaDePagamentoDoBanco);

        ValidarFormaDePagamento(
            formaDePagamentoEsperada,
            formaDePagamentoDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_forma_de_pagamento_pelo_codigo()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        var formaDePagamentoEsperada =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste.ObterFormaDePagamento(
                codigoDoContrato: 1,
                formaDePagamento: "TED",
                meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamentoEsperada);

        // The Codigo is read from the stored row, not from the object given to Incluir. The test
        // therefore works whether or not Incluir fills it in.
        var codigo =
            _todasAsFormasDePagamentoDoContratoDePagamento
                .ObterTodos()
                .First()
                .Codigo;

        var formaDePagamentoDoBanco =
            _todasAsFormasDePagamentoDoContratoDePagamento.ObterPor(codigo);

        Assert.NotNull(formaDePagamentoDoBanco);
        Assert.Equal(codigo, formaDePagamentoDoBanco.Codigo);

        ValidarFormaDePagamento(
            formaDePagamentoEsperada,
            formaDePagamentoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_formas_de_pagamento_por_contrato()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        // Contract 10 differs from the factory default of 1, so the query by contract is checked
        // with a value set only here.
        var formaDePagamentoEsperada =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste.ObterFormaDePagamento(
                codigoDoContrato: 10,
                formaDePagamento: "TED",
                meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamentoEsperada);

        var formasDePagamentoDoBanco =
            _todasAsFormasDePagamentoDoContratoDePagamento.ObterPorContrato(10);

        Assert.Single(formasDePagamentoDoBanco);

        ValidarFormaDePagamento(
            formaDePagamentoEsperada,
            formasDePagamentoDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_forma_de_pagamento()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        var formaDePagamento =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste.ObterFormaDePagamento(
                codigoDoContrato: 1,
                formaDePagamento: "TED",
                meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamento);

        var formasDePagamento =
            _todasAsFormasDePagamentoDoContratoDePagamento.ObterTodos();

        Assert.Single(formasDePagamento);

        ValidarFormaDePagamento(
            formaDePagamento,
            formasDePagamento.First());
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_forma_de_pagamento()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        var formaDePagamentoEsperada =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste.ObterFormaDePagamento(
                codigoDoContrato: 1,
                formaDePagamento: "TED",
                meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamentoEsperada);

        var formaDePagamentoDoBanco =
            _todasAsFormasDePagamentoDoContratoDePagamento
                .ObterTodos()
                .First();

        // Only FormaDePagamento changes, from TED to PIX. The expected object gets the same change
        // further down so all three compared fields agree.
        formaDePagamentoDoBanco.FormaDePagamento = "PIX";

        _todasAsFormasDePagamentoDoContratoDePagamento.Atualizar(formaDePagamentoDoBanco);

        var formaDePagamentoDoBancoAtualizada =
            _todasAsFormasDePagamentoDoContratoDePagamento
                .ObterPor(formaDePagamentoDoBanco.Codigo);

        formaDePagamentoEsperada.FormaDePagamento = "PIX";

        ValidarFormaDePagamento(
            formaDePagamentoEsperada,
            formaDePagamentoDoBancoAtualizada);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_forma_de_pagamento()
    {
        _banco.LimparTabela(TabelaFormasDePagamentoDoContrato);

        var formaDePagamento =
            DadosDeFormaDePagamentoDoContratoDePagamentoParaTeste
                .ObterFormaDePagamento(
                    codigoDoContrato: 1,
                    formaDePagamento: "TED",
                    meioDePagamento: 1);

        _todasAsFormasDePagamentoDoContratoDePagamento.Incluir(formaDePagamento);

        var registro =
            _todasAsFormasDePagamentoDoContratoDePagamento.ObterTodos().First();

        // Removing by the fetched Codigo must leave the table empty, since it held only this one
        // row.
        _todasAsFormasDePagamentoDoContratoDePagamento.Remover(registro.Codigo);

        Assert.Empty(_todasAsFormasDePagamentoDoContratoDePagamento.ObterTodos());
    }

    /// <summary>
    /// Compares only the contract code, payment form and payment means. Codigo is left out, and the
    /// ObterPor test checks it on its own.
    /// </summary>
    private static void ValidarFormaDePagamento(
        FormaDePagamentoDoContratoDePagamento objetoEsperado,
        FormaDePagamentoDoContratoDePagamento objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.CodigoDoContrato, objetoDoBanco.CodigoDoContrato);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.MeioDePagamento, objetoDoBanco.MeioDePagamento);
    }
}
