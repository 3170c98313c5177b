/*
 * Implements ICriarCampoCentrosDeCustoSbo with an empty method, so calling it changes nothing.
 */
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes
{
    public class CriarCampoCentrosDeCustoSboTeste : ICriarCampoCentrosDeCustoSbo
    {
        public void CriarCampoComConusltaCentrosDeCustoSbo()
        {
        }
    }
}
