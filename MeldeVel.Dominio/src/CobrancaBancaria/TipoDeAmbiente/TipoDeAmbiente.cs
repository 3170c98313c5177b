/*
 * Carries one settable flag, AmbienteCloud, behind the ITipoDeAmbiente contract.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente
{
    public class TipoDeAmbiente : ITipoDeAmbiente
    {
        public bool AmbienteCloud { get; set; }
    }
}
