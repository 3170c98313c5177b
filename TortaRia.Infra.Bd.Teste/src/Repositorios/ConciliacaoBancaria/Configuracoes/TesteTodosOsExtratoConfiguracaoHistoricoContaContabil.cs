/*
 * Integration tests for the repository that stores history-text-to-ledger-account settings for
 * bank statements. Each test first empties the shared table and seeds rows directly through the
 * test database helper. It then calls one repository method and compares the result, or the
 * table's new contents, with entities built by the test data helper. The database generates Ids,
 * so after seeding, each expected entity copies its Id from a lookup made through the helper. The
 * repository and the helper both come from the shared fixture's service provider, so each test
 * relies on clearing the table rather than on test order.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// xUnit runs classes in the same named collection one after another, not in parallel. Another
/// class in this collection that uses the same database therefore cannot interleave with the
/// clear-and-seed steps here.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsExtratoConfiguracaoHistoricoContaContabil
{
    private readonly ITodosOsExtratoConfiguracaoHistoricoContaContabil _todosOsExtratoConfiguracaoHistoricoContaContabil;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Passed to LimparTabela and Inserir. It must name the table the repository reads and writes,
    /// or the seeded rows would be invisible to it and the assertions would fail.
    /// </summary>
    private const string TabelaExtratoConfiguracaoHistoricoContaContabil = "IV_IB_ExtratoConfiguracaoHistoricoContaContabil";
    /// <summary>
    /// Several tests look rows up by Historico through ObterPor and First, so these two texts must
    /// stay different, or a lookup could return the wrong row.
    /// </summary>
    private const string HistoricoDeTarifa = "TARIFA BANCARIA";
    private const string HistoricoDeRendimento = "RENDIMENTO APLICACAO";
    /// <summary>
    /// In each pair, the first id is the one passed to a filter and the second must be excluded by
    /// it; the values only need to differ from each other.
    /// </summary>
    private const int CategoriaIdFiltrada = 51;
    private const int CategoriaIdDeOutraCategoria = 52;
    private const int ContaIdFiltrada = 61;
    private const int ContaIdDeOutraConta = 62;

    /// <summary>
    /// xUnit builds a new instance for every test, but the provider comes from the shared fixture,
    /// so the repository and the helper reach the same database across tests.
    /// </summary>
    public TesteTodosOsExtratoConfiguracaoHistoricoContaContabil(TesteFixture fixture)
    {
        _todosOsExtratoConfiguracaoHistoricoContaContabil = fixture.Provider.GetRequiredService<ITodosOsExtratoConfiguracaoHistoricoContaContabil>()
                    ?? throw new Exception("Serviço ITodosOsExtratoConfiguracaoHistoricoContaContabil não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_ser_possivel_obter_todos_os_historicos_de_conta_contabil_de_configuracao_de_extrato()
    {
        // Clearing first makes exact checks such as a count of 2 or Single hold, whatever earlier
        // tests left in the table.
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeTarifa, "4.1.01.001"));
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeRendimento, "4.1.01.001"));

        // These expected entities are built in memory without an Id; the following lines copy in
        // the Ids the database assigned on insert.
        var historicoDeTaxaEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeTarifa, "4.1.01.001");
        var historicoDeRendimentoEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeRendimento, "4.1.01.001");
        
        historicoDeTaxaEsperado.Id = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeTarifa).Id;
        historicoDeRendimentoEsperado.Id = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeRendimento).Id;

        // With the table cleared and two rows seeded, a count of 2 shows ObterTodos returns every
        // row and nothing more.
        var historicos = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodos();

        Assert.Equal(2, historicos.Count);
        // Results are matched by Historico instead of by position, so the test does not depend on
        // the order ObterTodos returns rows.
        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoDeTaxaEsperado, historicos.First(x => x.Historico == HistoricoDeTarifa));
        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoDeRendimentoEsperado, historicos.First(x => x.Historico == HistoricoDeRendimento));
    }

    [Fact]
    public void Deve_ser_possivel_obter_historico_de_conta_contabil_de_configuracao_de_extrato_por_id()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeTarifa, "4.1.01.001"));
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeRendimento, "4.1.01.001"));

        // This reads the seeded row back to learn its generated Id, which is then both the lookup
        // key and the expected Id.
        var historicoDeTaxaIdentificado = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeTarifa);

        var historicoDeTaxaEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeTarifa, "4.1.01.001");
        historicoDeTaxaEsperado.Id = historicoDeTaxaIdentificado.Id;


        // Two rows exist, so a match on Id and on every other field shows ObterPor picked the
        // right row, not just any row.
        var historico = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterPor(historicoDeTaxaIdentificado.Id);

        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoDeTaxaEsperado, historico);
    }

    [Fact]
    public void Deve_retornar_nulo_ao_obter_historico_de_conta_contabil_de_configuracao_de_extrato_por_id_inexistente()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        // A row is seeded so that the null result comes from the Id not matching, not from the
        // table being empty.
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeTarifa, "4.1.01.001"));

        // -1 is used as an id that none of the seeded rows has.
        var historico = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterPor(-1);

        Assert.Null(historico);
    }

    [Fact]
    public void Deve_ser_possivel_obter_historicos_de_conta_contabil_de_configuracao_de_extrato_por_ids_de_categoria()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        // Both rows share ContaId 1 and differ only in category and history text, so only the
        // category filter can keep one and drop the other.
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(CategoriaIdFiltrada, 1, HistoricoDeTarifa, "4.1.01.001"));
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(CategoriaIdDeOutraCategoria, 1, HistoricoDeRendimento, "4.1.01.001"));

        var historicoDeTaxaIdentificado = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.CategoriaId == CategoriaIdFiltrada);

        var historicoDeTaxaEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(CategoriaIdFiltrada, 1, HistoricoDeTarifa, "4.1.01.001");
        historicoDeTaxaEsperado.Id = historicoDeTaxaIdentificado.Id;

        // A one-element collection expression is passed; Single then shows the row of
        // CategoriaIdDeOutraCategoria was excluded.
        var historicos = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPor([CategoriaIdFiltrada]);

        Assert.Single(historicos);
        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoDeTaxaEsperado, historicos.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_historicos_de_conta_contabil_de_configuracao_de_extrato_por_ids_de_conta()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        // Both rows share category 1 and differ in ContaId, so only the account filter can
        // separate them.
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, ContaIdFiltrada, HistoricoDeTarifa, "4.1.01.001"));
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, ContaIdDeOutraConta, HistoricoDeRendimento, "4.1.01.001"));

        var historicoDeTaxaIdentificado = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.ContaId == ContaIdFiltrada);

        var historicoDeTaxaEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, ContaIdFiltrada, HistoricoDeTarifa, "4.1.01.001");
        historicoDeTaxaEsperado.Id = historicoDeTaxaIdentificado.Id;

        // Single together with the field comparison shows only the ContaIdFiltrada row comes back
        // from ObterTodosPorContasIds.
        var historicos = _todosOsExtratoConfiguracaoHistoricoContaContabil.ObterTodosPorContasIds([ContaIdFiltrada]);

        Assert.Single(historicos);
        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoDeTaxaEsperado, historicos.First());
    }

    [Fact]
    public void Deve_ser_possivel_incluir_historicos_de_conta_contabil_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);

        // These entities have no database Id yet; Incluir receives both in one call.
        var historicoDeTaxa = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeTarifa, "4.1.01.001");
        var historicoDeRendimento = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeRendimento, "4.1.01.001");

        _todosOsExtratoConfiguracaoHistoricoContaContabil.Incluir(historicoDeTaxa, historicoDeRendimento);

        var historicoNoBanco = _banco.ObterTodos<ExtratoConfiguracaoHistoricoContaContabil>();

        var historicoDeTaxaPersistido = historicoNoBanco.First(x => x.Historico == HistoricoDeTarifa);
        var historicoDeRendimentoPersistido = historicoNoBanco.First(x => x.Historico == HistoricoDeRendimento);

        Assert.Equal(2, historicoNoBanco.Count);
        // Ids greater than zero show the inserted rows received generated keys. Fields are
        // compared without Id because the in-memory objects' Id is not known to the test.
        Assert.True(historicoDeTaxaPersistido.Id > 0);
        Assert.True(historicoDeRendimentoPersistido.Id > 0);
        ValidarCamposSemIdDoExtratoConfiguracaoHistoricoContaContabil(historicoDeTaxa, historicoDeTaxaPersistido);
        ValidarCamposSemIdDoExtratoConfiguracaoHistoricoContaContabil(historicoDeRendimento, historicoDeRendimentoPersistido);
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_historicos_de_conta_contabil_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeTarifa, "4.1.01.001"));

        // The entity is loaded from the database so it carries the row's Id, which Atualizar needs
        // in order to target that row.
        var historicoDeTarifa = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeTarifa);
        
        // Only ContaContabil changes; the expected entity repeats the other values with the new
        // account code.
        historicoDeTarifa.ContaContabil = "4.1.02.007";

        var historicoEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeTarifa, "4.1.02.007");
        historicoEsperado.Id = historicoDeTarifa.Id;

        _todosOsExtratoConfiguracaoHistoricoContaContabil.Atualizar(historicoDeTarifa);

        // The row is read again by Id from the database, so the check covers what was stored, not
        // the object passed to Atualizar.
        var historicoDoBanco = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Id == historicoEsperado.Id);

        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoEsperado, historicoDoBanco);
    }

    [Fact]
    public void Deve_ser_possivel_remover_historicos_de_conta_contabil_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoHistoricoContaContabil);
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeTarifa, "4.1.01.001"));
        _banco.Inserir(TabelaExtratoConfiguracaoHistoricoContaContabil, DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabilParaTeste(1, 1, HistoricoDeRendimento, "4.1.01.001"));

        // Both rows are loaded: one to pass to Remover, the other to learn the Id that must
        // survive the removal.
        var historicoDeTarifaParaRemocao = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeTarifa);
        var historicoDeRendimento = _banco.ObterPor<ExtratoConfiguracaoHistoricoContaContabil>(x => x.Historico == HistoricoDeRendimento);

        var historicoEsperado = DadosDeExtratoConfiguracaoHistoricoContaContabilParaTeste.ObterExtratoConfiguracaoHistoricoContaContabil(1, 1, HistoricoDeRendimento, "4.1.01.001");
        historicoEsperado.Id = historicoDeRendimento.Id;

        // After this call, Single plus the match against the rendimento row shows that exactly the
        // given row was deleted and the other was left intact.
        _todosOsExtratoConfiguracaoHistoricoContaContabil.Remover(historicoDeTarifaParaRemocao);

        var historicos = _banco.ObterTodos<ExtratoConfiguracaoHistoricoContaContabil>();

        Assert.Single(historicos);
        ValidarExtratoConfiguracaoHistoricoContaContabil(historicoEsperado, historicos.First());
    }

    /// <summary>
    /// Full comparison: the Id first, then the remaining fields through the helper below.
    /// </summary>
    private static void ValidarExtratoConfiguracaoHistoricoContaContabil(ExtratoConfiguracaoHistoricoContaContabil objetoEsperado, ExtratoConfiguracaoHistoricoContaContabil objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
        ValidarCamposSemIdDoExtratoConfiguracaoHistoricoContaContabil(objetoEsperado, objetoDoBanco);
    }

    /// <summary>
    /// Compares only these five fields, so a field added to the entity is not checked by any test
    /// until it is added here.
    /// </summary>
    private static void ValidarCamposSemIdDoExtratoConfiguracaoHistoricoContaContabil(ExtratoConfiguracaoHistoricoContaContabil objetoEsperado, ExtratoConfiguracaoHistoricoContaContabil objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.CategoriaId, objetoDoBanco.CategoriaId);
        Assert.Equal(objetoEsperado.ContaId, objetoDoBanco.ContaId);
        Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
        Assert.Equal(objetoEsperado.ContaContabilDescricao, objetoDoBanco.ContaContabilDescricao);
    }

}
