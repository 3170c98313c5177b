/*
 * Exposes one call that test constructors use to run the migrations.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
public interface IFabricaDeMigracoes
{
    void RodarTodasMigracoes();
}
