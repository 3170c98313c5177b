/*
 * Environment codes for the bank API: test is 1, production is 2.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau
{
    public class TipoDeAmbienteItauApi
    {
        public const int TipoAmbienteTeste = 1;
        public const int TipoAmbienteProducao = 2;
    }
}
