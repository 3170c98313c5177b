/*
 * Integration tests for the migration-process repository. They resolve the repository, the test
 * database helper and the addon database name from the fixture in the same way as the boleto
 * migration tests. Each test reseeds the process table with two rows through Preparar, then checks
 * a lookup by code, the full listing or an update. Results are always compared against rows read
 * directly through the helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao;

[CollectionAttribute("TestesMigracoesERepositorios")]
public class TestesDeTodosOsProcessoDeMigracao
{
    private const string Tabela = "IV_IB_ProcessoDeMigracao";
    private const string ProcessoDeBoletos = "Migração de boletos";
    private const string ProcessoB1Bank = "Migração B1Bank";

    private readonly ITodosOsProcessoDeMigracao _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsProcessoDeMigracao(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsProcessoDeMigracao>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_processo_pelo_codigo()
    {
        Preparar();

        // The code is not known in advance, so the row is first found by its Processo name, and
        // its Codigo is then passed to the repository.
        var processoEsperado = _banco.ObterPor<ProcessoDeMigracao>(
            x => x.Processo == ProcessoB1Bank,
            _bancoDoAddon
        );

        var processoRetornado = _repositorio.ObterPor(processoEsperado.Codigo);

        ValidarProcessoDeMigracao(processoEsperado, processoRetornado);
    }

    [Fact]
    public void Deve_obter_todos_os_processos()
    {
        Preparar();

        var processos = _repositorio.ObterTodos();

        // Preparar inserts exactly two rows, so the count must equal the seeded total.
        Assert.Equal(2, processos.Count);
    }

    [Fact]
    public void Deve_atualizar_processo()
    {
        Preparar();

        var processoAntesDaAtualizacao = _banco.ObterPor<ProcessoDeMigracao>(
            x => x.Processo == ProcessoDeBoletos,
            _bancoDoAddon
        );

        // This row is seeded with BaixarBoletoSap false, so setting it to true makes the update
        // observable.
        processoAntesDaAtualizacao.BaixarBoletoSap = true;

        _repositorio.Atualizar(processoAntesDaAtualizacao);

        var processoDepoisDaAtualizacao = _banco.ObterPor<ProcessoDeMigracao>(
            x => x.Codigo == processoAntesDaAtualizacao.Codigo,
            _bancoDoAddon
        );

        // Comparing every field checks both that the flag change was saved and that the other
        // fields were left as they were.
        ValidarProcessoDeMigracao(
            processoAntesDaAtualizacao,
            processoDepoisDaAtualizacao
        );
    }

    private void ValidarProcessoDeMigracao(ProcessoDeMigracao esperado, ProcessoDeMigracao doBanco)
    {
        Assert.Equal(esperado.Codigo, doBanco.Codigo);
        Assert.Equal(esperado.Origem, doBanco.Origem);
        Assert.Equal(esperado.Processo, doBanco.Processo);
        Assert.Equal(esperado.Descricao, doBanco.Descricao);
        Assert.Equal(esperado.ContaContabil, doBanco.ContaContabil);
        Assert.Equal(esperado.ContaContabilDescricao, doBanco.ContaContabilDescricao);
        Assert.Equal(esperado.SituacaoBoleto, doBanco.SituacaoBoleto);
        Assert.Equal(esperado.BaixarBoletoSap, doBanco.BaixarBoletoSap);
        Assert.Equal(esperado.ImportarCarteiraB1Bank, doBanco.ImportarCarteiraB1Bank);
    }

    /// <summary>
    /// Clears before inserting, so every test sees the same two rows.
    /// </summary>
    private void Preparar()
    {
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        _banco.Inserir(
            Tabela,
            DadosDeProcessoDeMigracaoParaTeste.ObterProcessosDeMigracaoParaTeste(),
            _bancoDoAddon
        );
    }
}
