/*
 * Repository contract for ParametroAnaliseFinanceira: Obter takes no key, and insert and update
 * are separate calls, so callers must choose between Incluir and Atualizar.
 */
namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros
{
    public interface ITodosOsParametroAnaliseFinanceira
    {
        ParametroAnaliseFinanceira Obter();

        void Incluir(ParametroAnaliseFinanceira parametroDeAnalise);

        void Atualizar(ParametroAnaliseFinanceira parametroDeAnalise);
    }
}
