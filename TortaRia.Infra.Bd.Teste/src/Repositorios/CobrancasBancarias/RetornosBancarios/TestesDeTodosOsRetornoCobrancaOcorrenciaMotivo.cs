/*
 * Integration tests for the repository of return-occurrence reasons. They run against the add-on
 * database that the shared fixture's service provider resolves. Each test first resets the table
 * itself, either by emptying it or by emptying it and reseeding the fixed test rows. It then calls
 * one repository method and checks the outcome by reading the table directly through the test
 * database helper, not through the repository.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// Tests in the same xUnit collection run one after another, so these table resets cannot
/// interleave with the other tests in the collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoCobrancaOcorrenciaMotivo
{
    private const string Tabela = "IV_IB_ReturnBankOcurrenceReason";
    /// <summary>
    /// The seed data is expected to hold two reasons for occurrence 1 and one reason, "03", for
    /// occurrence 2. Occurrence 9 has no seeded rows, so an inserted row can be found by its
    /// occurrence alone.
    /// </summary>
    private const int OcorrenciaComDoisMotivos = 1;
    private const int OcorrenciaComUmMotivo = 2;
    private const int OcorrenciaParaNovoMotivo = 9;
    private const string MotivoDaOcorrenciaComUmMotivo = "03";
    private readonly ITodosOsRetornoCobrancaOcorrenciaMotivo _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoCobrancaOcorrenciaMotivo(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoCobrancaOcorrenciaMotivo>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_motivos_pelas_ocorrencias()
    {
        Preparar();
        var motivos = _repositorio.ObterPor([OcorrenciaComDoisMotivos]);
        // Expects two rows; the constant whose value is 2 stands as the count of reasons seeded
        // for occurrence 1.
        Assert.Equal(OcorrenciaComUmMotivo, motivos.Count);
    }

    [Fact]
    public void Deve_incluir_motivos()
    {
        // This test only clears the table and does not seed it, so the row read back for
        // occurrence 9 can only be the one the repository inserted.
        Limpar();
        var motivo = DadosDeRetornoCobrancaOcorrenciaMotivoParaTeste
            .ObterRetornoCobrancaOcorrenciaMotivo(OcorrenciaParaNovoMotivo, "10", "Novo motivo");

        _repositorio.Incluir([motivo]);
        var motivoDoBanco =
            _banco.ObterPor<RetornoCobrancaOcorrenciaMotivo>(x => x.OcorrenciaId == OcorrenciaParaNovoMotivo,
                _bancoDoAddon);
        ValidarMotivo(motivo, motivoDoBanco);
    }

    [Fact]
    public void Deve_remover_motivos()
    {
        Preparar();
        var motivoQueSeraRemovido = _banco.ObterPor<RetornoCobrancaOcorrenciaMotivo>(x =>
            x.Motivo == MotivoDaOcorrenciaComUmMotivo, _bancoDoAddon);

        _repositorio.Remover([motivoQueSeraRemovido]);
        var motivoRemovido = _banco.ObterPor<RetornoCobrancaOcorrenciaMotivo>(x =>
            x.Motivo == MotivoDaOcorrenciaComUmMotivo, _bancoDoAddon);
        // ObterPor yields null when no row matches, so null here shows that the row with reason
        // "03" was deleted.
        Assert.Null(motivoRemovido);
    }

    [Fact]
    public void Deve_remover_motivos_pelas_ocorrencias()
    {
        Preparar();
        // This overload deletes by occurrence id. The checks below confirm that occurrence 1 loses
        // every row and that occurrence 2 keeps its one row, so a delete that ignored the filter
        // would fail.
        _repositorio.Remover([OcorrenciaComDoisMotivos]);

        var motivosNaOcorrenciaRemovida = _banco.ObterTodos<RetornoCobrancaOcorrenciaMotivo>(_bancoDoAddon)
            .Where(x => x.OcorrenciaId == OcorrenciaComDoisMotivos);
        Assert.Empty(motivosNaOcorrenciaRemovida);

        var motivosNaOcorrenciaComUmMotivo = _banco.ObterTodos<RetornoCobrancaOcorrenciaMotivo>(_bancoDoAddon)
            .Where(x => x.OcorrenciaId == OcorrenciaComUmMotivo);
        Assert.Single(motivosNaOcorrenciaComUmMotivo);
    }

    private void ValidarMotivo(RetornoCobrancaOcorrenciaMotivo objetoEsperado,
        RetornoCobrancaOcorrenciaMotivo objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.OcorrenciaId, objetoDoBanco.OcorrenciaId);
        Assert.Equal(objetoEsperado.Motivo, objetoDoBanco.Motivo);
        Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
    }

    private void Preparar()
    {
        // Clearing before seeding keeps each test independent of rows left by earlier tests, since
        // no test cleans up afterwards.
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoCobrancaOcorrenciaMotivoParaTeste.ObterMotivosDeOcorrenciaParaTeste(),
            _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
