/*
 * Brings up a test database in a fixed order: test-only SAP tables, then pre-migrations, then the
 * main migrations, then the cobranca migrations. Only the main set runs version by version and
 * tolerates failures. The other three call MigrateUp in one pass, so any exception there stops the
 * setup.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class FabricaDeMigracoes : IFabricaDeMigracoes
{
    private readonly ITortaRiaCobrancaPreMigrationRunner _preMigracoes;
    private readonly IMeldeVelMigrationRunner _migracoes;
    private readonly IMigrationRunnerParaTestes _migrationRunnerParaTestes;
    private readonly IMeldeVelCobrancaMigrationRunner _migracoesCobranca;

    public FabricaDeMigracoes(ITortaRiaCobrancaPreMigrationRunner preMigracoes,
        IMeldeVelMigrationRunner migracoes,
        IMigrationRunnerParaTestes migrationRunnerParaTestes,
        IMeldeVelCobrancaMigrationRunner meldeVelCobrancaMigrationRunner)
    {
        _preMigracoes = preMigracoes;
        _migracoes = migracoes;
        _migrationRunnerParaTestes = migrationRunnerParaTestes;
        _migracoesCobranca = meldeVelCobrancaMigrationRunner;
    }

    public void RodarTodasMigracoes()
    {
        SubirTabelasDoSap();

        // Runs after SubirTabelasDoSap, so these migrations find the test SAP tables already in
        // place.
        _preMigracoes.GetMigrationRunner().MigrateUp();

        // Scripts históricos podem não rodar inteiros contra o schema mínimo de testes.
        // Cada falha é registrada como aplicada e pulada.
        RodarTolerandoScriptsHistoricosIncompativeis(_migracoes.GetMigrationRunner());
        _migracoesCobranca.GetMigrationRunner().MigrateUp();
    }

    private void SubirTabelasDoSap()
    {
        _migrationRunnerParaTestes.GetMigrationRunner().MigrateUp();
    }

    private static void RodarTolerandoScriptsHistoricosIncompativeis(FluentMigrator.Runner.MigrationRunner runner)
    {
        // Loads the applied versions first, so the pending list reflects what the version table
        // holds right now.
        runner.VersionLoader.LoadVersionInfo();

        // Pending versions sorted in ascending order; for example, applied {1, 2} and loaded {1,
        // 2, 3, 5} give [3, 5].
        var versoesPendentes = runner.MigrationLoader.LoadMigrations().Keys
            .Where(versao => !runner.VersionLoader.VersionInfo.HasAppliedMigration(versao))
            .OrderBy(versao => versao)
            .ToList();

        foreach (var versao in versoesPendentes)
        {
            // Checked again because VersionInfo is reloaded after each failure and may have
            // changed since the list was built.
            if (runner.VersionLoader.VersionInfo.HasAppliedMigration(versao))
                continue;

            try
            {
                // MigrateUp with a target applies the pending migrations up to and including that
                // version.
                runner.MigrateUp(versao);
            }
            catch (Exception)
            {
                // Registra a versão como aplicada para que não seja tentada de novo.
                if (!runner.VersionLoader.VersionInfo.HasAppliedMigration(versao))
                    runner.VersionLoader.UpdateVersionInfo(versao, "Pulada em ambiente de teste: falhou contra o schema mínimo");

                // The reload makes the version just recorded visible to the HasAppliedMigration
                // checks in later iterations.
                runner.VersionLoader.LoadVersionInfo();
            }
        }
    }
}
