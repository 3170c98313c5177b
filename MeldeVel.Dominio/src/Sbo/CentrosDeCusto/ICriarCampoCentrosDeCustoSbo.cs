/*
 * Declares a single void operation with no arguments and no result to inspect.
 */
namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    public interface ICriarCampoCentrosDeCustoSbo
    {
        void CriarCampoComConusltaCentrosDeCustoSbo();
    }
}
