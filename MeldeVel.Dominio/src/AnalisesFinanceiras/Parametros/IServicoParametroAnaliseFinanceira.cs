/*
 * Service contract that reads and saves a ParametroAnaliseFinanceira, with a separate call for
 * creating user tables and fields.
 */
namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros
{
    public interface IServicoParametroAnaliseFinanceira
    {
        ParametroAnaliseFinanceira Obter();

        void Salvar(ParametroAnaliseFinanceira parametroDeAnalise);

        void CriarTabelasECamposDeUsuario();
    }
}
