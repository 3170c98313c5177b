/*
 * Integration tests for the repository of credit allocations on return occurrences, run against
 * the add-on database from the shared fixture. Each test resets the table before acting, by
 * clearing it or by clearing it and reseeding the fixed rows. It then exercises one repository
 * operation: query, insert, update, delete by entity or delete by occurrence. The result is
 * verified by reading the table directly through the test database helper, so the repository is
 * never used to check itself.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// Joining this xUnit collection makes these tests run serially with the others in it, which
/// matters because each one wipes and reseeds a shared table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoCobrancaOcorrenciaRateioCredito
{
    private const string Tabela = "IV_IB_RetornoCobrancaOcorrenciaRateioCredito";
    /// <summary>
    /// The seed rows are expected to give occurrence 1 two allocations and occurrence 2 one
    /// allocation with control number "CTRL-2". Occurrence 9 is absent from the seed, which lets
    /// the insert test locate its row by occurrence alone.
    /// </summary>
    private const int OcorrenciaComDoisRateios = 1;
    private const int OcorrenciaComUmRateio = 2;
    private const int OcorrenciaParaNovoRateio = 9;
    private const string NumeroControleDaOcorrenciaComUmRateio = "CTRL-2";
    private readonly ITodosOsRetornoCobrancaOcorrenciaRateioCredito _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoCobrancaOcorrenciaRateioCredito(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoCobrancaOcorrenciaRateioCredito>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_rateios_pelas_ocorrencias()
    {
        Preparar();
        var rateios = _repositorio.ObterPor([OcorrenciaComDoisRateios]);
        // Expects two allocations; the constant with value 2 serves as the count seeded for
        // occurrence 1.
        Assert.Equal(OcorrenciaComUmRateio, rateios.Count);
    }

    [Fact]
    public void Deve_incluir_rateios()
    {
        // Only clears the table, so the row found afterwards for occurrence 9 must come from the
        // repository insert.
        Limpar();
        // ValidarRateio compares ten fields of this object with the stored row, so any column the
        // insert drops or alters fails the test.
        var rateio = DadosDeRetornoCobrancaOcorrenciaRateioCreditoParaTeste
            .ObterRetornoCobrancaOcorrenciaRateioCredito(OcorrenciaParaNovoRateio, "CTRL-9", "90001", "237", "1234",
                "12345", 90m, 0m, 1, "1.01.09");

        _repositorio.Incluir([rateio]);
        var rateioDoBanco =
            _banco.ObterPor<RetornoCobrancaOcorrenciaRateioCredito>(x => x.OcorrenciaCodigo == OcorrenciaParaNovoRateio,
                _bancoDoAddon);
        ValidarRateio(rateio, rateioDoBanco);
    }

    [Fact]
    public void Deve_atualizar_rateios()
    {
        Preparar();
        var rateio = _banco.ObterPor<RetornoCobrancaOcorrenciaRateioCredito>(x =>
            x.NumeroControle == NumeroControleDaOcorrenciaComUmRateio, _bancoDoAddon);
        // Only the credit value changes, to 250. The comparison is against a fresh read, so the
        // update must persist 250 and leave the other compared fields as they were read.
        rateio.ValorCredito = 250m;

        _repositorio.Atualizar([rateio]);

        var rateioDoBanco = _banco.ObterPor<RetornoCobrancaOcorrenciaRateioCredito>(x =>
            x.NumeroControle == NumeroControleDaOcorrenciaComUmRateio, _bancoDoAddon);
        ValidarRateio(rateio, rateioDoBanco);
    }

    [Fact]
    public void Deve_remover_rateios()
    {
        Preparar();
        var rateioQueSeraRemovido = _banco.ObterPor<RetornoCobrancaOcorrenciaRateioCredito>(x =>
            x.NumeroControle == NumeroControleDaOcorrenciaComUmRateio, _bancoDoAddon);

        _repositorio.Remover([rateioQueSeraRemovido]);
        var rateioRemovido = _banco.ObterPor<RetornoCobrancaOcorrenciaRateioCredito>(x =>
            x.NumeroControle == NumeroControleDaOcorrenciaComUmRateio, _bancoDoAddon);
        // ObterPor returns null when nothing matches "CTRL-2", which confirms that the single row
        // was deleted.
        Assert.Null(rateioRemovido);
    }

    [Fact]
    public void Deve_remover_rateios_pelas_ocorrencias()
    {
        Preparar();
        // Removing by occurrence id must delete both rows of occurrence 1 and leave the one row of
        // occurrence 2. Both conditions are asserted, so an unfiltered delete fails.
        _repositorio.Remover([OcorrenciaComDoisRateios]);

        var rateiosNaOcorrenciaRemovida = _banco.ObterTodos<RetornoCobrancaOcorrenciaRateioCredito>(_bancoDoAddon)
            .Where(x => x.OcorrenciaCodigo == OcorrenciaComDoisRateios);
        Assert.Empty(rateiosNaOcorrenciaRemovida);

        var rateiosNaOcorrenciaComUmRateio = _banco.ObterTodos<RetornoCobrancaOcorrenciaRateioCredito>(_bancoDoAddon)
            .Where(x => x.OcorrenciaCodigo == OcorrenciaComUmRateio);
        Assert.Single(rateiosNaOcorrenciaComUmRateio);
    }

    /// <summary>
    /// Asserting field by field means a failure points to the column that differs, instead of an
    /// object-equality mismatch that names no column.
    /// </summary>
    private void ValidarRateio(RetornoCobrancaOcorrenciaRateioCredito objetoEsperado,
        RetornoCobrancaOcorrenciaRateioCredito objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.OcorrenciaCodigo, objetoDoBanco.OcorrenciaCodigo);
        Assert.Equal(objetoEsperado.NumeroControle, objetoDoBanco.NumeroControle);
        Assert.Equal(objetoEsperado.NossoNumero, objetoDoBanco.NossoNumero);
        Assert.Equal(objetoEsperado.Banco, objetoDoBanco.Banco);
        Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
        Assert.Equal(objetoEsperado.Conta, objetoDoBanco.Conta);
        Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
        Assert.Equal(objetoEsperado.ValorEncargo, objetoDoBanco.ValorEncargo);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
    }

    private void Preparar()
    {
        // Clearing first means the seed insert starts from an empty table, so counts and
        // single-row lookups stay predictable across tests.
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoCobrancaOcorrenciaRateioCreditoParaTeste.ObterRateiosParaTeste(),
            _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
