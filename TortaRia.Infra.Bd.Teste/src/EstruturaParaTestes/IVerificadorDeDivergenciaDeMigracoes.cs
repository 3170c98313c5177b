/*
 * Contract for a check that returns a list of migration divergences.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
public interface IVerificadorDeDivergenciaDeMigracoes
{
    public List<DivergenciaDeMigracao> Verificar();
}
