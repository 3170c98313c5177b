/*
 * Hands out a FluentMigrator runner; tests migrate it up first and down last.
 */
using FluentMigrator.Runner;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
public interface IMigrationRunnerParaTestes
{
    public IMigrationRunner GetMigrationRunner();
}
