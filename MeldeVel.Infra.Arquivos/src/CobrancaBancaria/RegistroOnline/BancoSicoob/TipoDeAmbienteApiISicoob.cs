/*
 * Integer codes for the test (1) and production (2) environments.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob
{
    public class TipoDeAmbienteApiISicoob
    {
        public const int TipoAmbienteTeste = 1;
        public const int TipoAmbienteProducao = 2;
    }
}
