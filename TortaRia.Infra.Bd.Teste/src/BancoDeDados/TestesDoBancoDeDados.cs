/*
 * Integration tests for the database wiring: opening a connection and driving four FluentMigrator
 * runners taken from the shared fixture's provider. One test migrates every runner down to version
 * 0, checks that pending migrations appear, and migrates back up in a finally block. Two tests
 * undo a single migration and assert a table or columns survive it, then reapply it.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using Microsoft.Extensions.DependencyInjection;
using System.Data;

namespace TortaRia.Infra.Bd.Teste.BancoDeDados;
/// <summary>
/// Sharing this collection name with the other database test classes keeps xUnit from running them
/// in parallel, since these tests change the schema the others use.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoBancoDeDados
{
    private readonly IDataConnectionFactory _fabricaDeConexao;
    private readonly ITortaRiaCobrancaPreMigrationRunner _preMigracoes;
    private readonly IMeldeVelMigrationRunner _migracoesPagamento;
    private readonly IMigrationRunnerParaTestes _migracoesParaTestes;
    private readonly IMeldeVelCobrancaMigrationRunner _migracoesCobranca;

    /// <summary>
    /// Every runner and the connection factory come from the same fixture provider.
    /// </summary>
    public TestesDoBancoDeDados(TesteFixture fixture)
    {
        _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
        _preMigracoes = fixture.Provider.GetRequiredService<ITortaRiaCobrancaPreMigrationRunner>();
        _migracoesPagamento = fixture.Provider.GetRequiredService<IMeldeVelMigrationRunner>();
        _migracoesParaTestes = fixture.Provider.GetRequiredService<IMigrationRunnerParaTestes>();
        _migracoesCobranca = fixture.Provider.GetRequiredService<IMeldeVelCobrancaMigrationRunner>();
    }

    [Fact]
    public void Deve_ser_possivel_abrir_conexao_com_o_banco_de_dados()
    {
        // The using declaration disposes the wrapper at the end of the test; the test only checks
        // that the underlying connection reached Open and a connection string was set.
        using var conexao = _fabricaDeConexao.Crie("");
        var conexaoDeFato = conexao.OpenDbConnection();
        Assert.Equal(ConnectionState.Open, conexaoDeFato.State);
        Assert.NotNull(conexao.DbConnectionString);
    }

    [Fact]
    public void Deve_ser_possivel_identificar_migracoes_pendentes_de_execucao()
    {
        Assert.True(_preMigracoes.TherIsMigrationWithoutRun());
        Assert.True(_migracoesPagamento.TherIsMigrationWithoutRun());
        Assert.True(_migracoesCobranca.TherIsMigrationWithoutRun());
    }

    [Fact]
    public void Deve_ser_possivel_descer_e_subir_todas_as_migracoes()
    {
        try
        {
            // After rolling every runner back to version 0, each of the three checked runners must
            // report at least one migration pending.
            DescerTodasAsMigracoes();
            Assert.True(_preMigracoes.TherIsMigrationWithoutRun());
            Assert.True(_migracoesPagamento.TherIsMigrationWithoutRun());
            Assert.True(_migracoesCobranca.TherIsMigrationWithoutRun());
        }
        finally
        {
            // Runs even when an assertion fails, restoring every migration so later tests do not
            // find an empty schema.
            SubirTodasAsMigracoes();
        }
    }

    [Fact]
    public void Deve_manter_os_campos_de_mensagem_da_CompanyLocal_ao_descer_a_migracao_que_os_alarga()
    {
        var runner = _migracoesCobranca.GetMigrationRunner();
        var migracao = new _20220221134601_Alteracao_Campo_na_Tabela_CompanyLocal();
        var tabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CompanyLocal");
        try
        {
            // Only this migration's Down step runs; the test passes when the three message columns
            // are still there afterwards.
            runner.Down(migracao);
            Assert.All(new[] { "MessageCustom", "EmailMensagemNotaCustom", "EmailMensagemPixCustom" },
                campo => Assert.True(runner.Processor.ColumnExists(null, tabela, campo), campo));
        }
        finally
        {
            // Reapplies the migration so the table is back in its migrated shape for the other
            // tests.
            runner.Up(migracao);
        }
    }

    [Fact]
    public void Deve_manter_a_tabela_SequencialApiPagamentoOnline_ao_descer_a_migracao_que_a_recria()
    {
        var runner = _migracoesPagamento.GetMigrationRunner();
        var migracao = new _20250320102122_Criacao_Tabela_SequencialApiPagamentoOnline();
        try
        {
            runner.Down(migracao);
            Assert.True(runner.Processor.TableExists(null, ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("SequencialApiPagamentoOnline")));
        }
        finally
        {
            runner.Up(migracao);
        }
    }

    private void SubirTodasAsMigracoes()
    {
        // Up order is the test runner, pre-migrations, pagamento, then cobrança;
        // DescerTodasAsMigracoes walks the same runners in reverse.
        _migracoesParaTestes.GetMigrationRunner().MigrateUp();
        _preMigracoes.GetMigrationRunner().MigrateUp();
        _migracoesPagamento.GetMigrationRunner().MigrateUp();
        _migracoesCobranca.GetMigrationRunner().MigrateUp();
    }

    private void DescerTodasAsMigracoes()
    {
        // Version 0 rolls back every migration each runner knows, starting with the runner applied
        // last.
        _migracoesCobranca.GetMigrationRunner().MigrateDown(0);
        _migracoesPagamento.GetMigrationRunner().MigrateDown(0);
        _preMigracoes.GetMigrationRunner().MigrateDown(0);
        _migracoesParaTestes.GetMigrationRunner().MigrateDown(0);
    }
}
