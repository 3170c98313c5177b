/*
 * Integration tests for the repository behind ITodasAsSequencialApiPagamentoOnline, run against a
 * real test database. Each test empties the table, then seeds a row either through the repository
 * or directly through IBancoDeDadosParaTeste, and reads it back through the other path. Codigo is
 * taken from the database after seeding, because the key is generated there. The four stored
 * fields are then compared through ValidarSequencial. The xUnit collection attribute puts these
 * tests in one collection with the other migration and repository tests, so they do not run in
 * parallel against the shared tables.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsSequencialApiPagamentoOnline
{
    private readonly ITodasAsSequencialApiPagamentoOnline _todasAsSequencialApiPagamentoOnline;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// The same table name is used both to clear the table and to insert seed rows directly, so the
    /// direct path and the repository must agree on this table.
    /// </summary>
    private const string TabelaSequencialApiPagamentoOnline = "IV_IB_SequencialApiPagamentoOnline";

    public TesteTodasAsSequencialApiPagamentoOnline(TesteFixture fixture)
    {

        _todasAsSequencialApiPagamentoOnline = fixture.Provider.GetRequiredService<ITodasAsSequencialApiPagamentoOnline>() ??
                                               throw new Exception($"Serviço {nameof(ITodasAsSequencialApiPagamentoOnline)} não encontrados");

        // Test database helper from the same fixture; it reads and writes the table without going
        // through the repository under test.
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

    }

    [Fact]
    public void Deve_ser_possivel_incluir_um_sequencial_api_pagamento_online()
    {
        // Clearing first keeps rows left by other tests from affecting the key lookups and counts
        // below.
        _banco.LimparTabela(TabelaSequencialApiPagamentoOnline);

        var sequencialParaInserir = DadosDeSequencialApiPagamentoOnlineParaTeste.
            ObterSequencialApiPagamentoOnline(chaveApi: "CHAVE-001", banco: "001", sequencial: 1);

        var codigo = _todasAsSequencialApiPagamentoOnline.Incluir(sequencialParaInserir);
        var sequencialDoBanco = _banco.ObterPor<SequencialApiPagamentoOnline>(x => x.Codigo == codigo);

        // The built object has no key until Incluir returns one; copying it in lets
        // ValidarSequencial compare Codigo as well.
        sequencialParaInserir.Codigo = codigo;

        Assert.True(codigo > 0);
        ValidarSequencial(sequencialParaInserir, sequencialDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_sequencial_pelo_codigo()
    {
        _banco.LimparTabela(TabelaSequencialApiPagamentoOnline);

        var sequencialEsperado = DadosDeSequencialApiPagamentoOnlineParaTeste.
            ObterSequencialApiPagamentoOnline(chaveApi: "CHAVE-001", banco: "001", sequencial: 1);

        // The row is seeded directly rather than through Incluir, so this test checks ObterPor on
        // its own.
        _banco.Inserir(TabelaSequencialApiPagamentoOnline,
            DadosDeSequencialApiPagamentoOnlineParaTeste.ObterSequencialApiPagamentoOnlineParaTeste(chaveApi: "CHAVE-001", banco: "001", sequencial: 1));
        // The table was just cleared and holds one row, so First() returns the generated key of
        // the seeded row.
        var codigo = _banco.ObterTodos<SequencialApiPagamentoOnline>().First().Codigo;

        var sequencialDoBanco = _todasAsSequencialApiPagamentoOnline.ObterPor(codigo);

        Assert.NotNull(sequencialDoBanco);
        Assert.Equal(codigo, sequencialDoBanco.Codigo);

        sequencialEsperado.Codigo = codigo;
        ValidarSequencial(sequencialEsperado, sequencialDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_sequencial_pela_chave_api()
    {
        _banco.LimparTabela(TabelaSequencialApiPagamentoOnline);

        var sequencialEsperado = DadosDeSequencialApiPagamentoOnlineParaTeste.
            ObterSequencialApiPagamentoOnline(chaveApi: "CHAVE-002", banco: "001", sequencial: 1);

        _banco.Inserir(TabelaSequencialApiPagamentoOnline,
            DadosDeSequencialApiPagamentoOnlineParaTeste.ObterSequencialApiPagamentoOnlineParaTeste(chaveApi: "CHAVE-002", banco: "001", sequencial: 1));
        // The key is fetched by ChaveApi because the repository result is compared against this
        // database value.
        var codigo = _banco.ObterPor<SequencialApiPagamentoOnline>(x => x.ChaveApi == "CHAVE-002").Codigo;

        var sequencialDoBanco = _todasAsSequencialApiPagamentoOnline.ObterPor("CHAVE-002");

        Assert.NotNull(sequencialDoBanco);

        sequencialEsperado.Codigo = codigo;
        ValidarSequencial(sequencialEsperado, sequencialDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_obter_sequenciais_por_uma_lista_de_chaves_api()
    {
        _banco.LimparTabela(TabelaSequencialApiPagamentoOnline);

        var sequencialEsperado = DadosDeSequencialApiPagamentoOnlineParaTeste.
            ObterSequencialApiPagamentoOnline(chaveApi: "CHAVE-003", banco: "001", sequencial: 1);

        _banco.Inserir(TabelaSequencialApiPagamentoOnline,
            DadosDeSequencialApiPagamentoOnlineParaTeste.ObterSequencialApiPagamentoOnlineParaTeste(chaveApi: "CHAVE-003", banco: "001", sequencial: 1));
        var codigo = _banco.ObterPor<SequencialApiPagamentoOnline>(x => x.ChaveApi == "CHAVE-003").Codigo;

        // The list overload is called with a single key, and Assert.Single then checks that
        // exactly one row matches it.
        var sequencialDoBanco = _todasAsSequencialApiPagamentoOnline.ObterPor(["CHAVE-003"]);

        sequencialEsperado.Codigo = codigo;

        Assert.Single(sequencialDoBanco);
        ValidarSequencial(sequencialEsperado, sequencialDoBanco.First());
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_um_sequencial_api_pagamento_online()
    {
        _banco.LimparTabela(TabelaSequencialApiPagamentoOnline);

        var sequencial = DadosDeSequencialApiPagamentoOnlineParaTeste.
            ObterSequencialApiPagamentoOnline(chaveApi: "CHAVE-001", banco: "001", sequencial: 1);

        _banco.Inserir(TabelaSequencialApiPagamentoOnline,
            DadosDeSequencialApiPagamentoOnlineParaTeste.ObterSequencialApiPagamentoOnlineParaTeste(chaveApi: "CHAVE-001", banco: "001", sequencial: 1));
        sequencial.Codigo = _banco.ObterTodos<SequencialApiPagamentoOnline>().First().Codigo;

        // The seeded value 1 becomes 99, so a re-read that still shows 1 would mean Atualizar did
        // not write the change.
        sequencial.Sequencial = 99;
        _todasAsSequencialApiPagamentoOnline.Atualizar(sequencial);
        var sequencialBanco = _banco.ObterPor<SequencialApiPagamentoOnline>(x => x.Codigo == sequencial.Codigo);

        ValidarSequencial(sequencial, sequencialBanco);
    }

    /// <summary>
    /// Compares only Codigo, ChaveApi, Banco and Sequencial; any other properties of the entity are
    /// not checked by these tests.
    /// </summary>
    private static void ValidarSequencial(SequencialApiPagamentoOnline objetoEsperado, SequencialApiPagamentoOnline objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.ChaveApi, objetoDoBanco.ChaveApi);
        Assert.Equal(objetoEsperado.Banco, objetoDoBanco.Banco);
        Assert.Equal(objetoEsperado.Sequencial, objetoDoBanco.Sequencial);
    }
}
