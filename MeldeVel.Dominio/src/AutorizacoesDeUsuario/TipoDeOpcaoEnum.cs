/*
 * Two option kinds: FullReadNone at zero, which is the default, and FullNone at one.
 */
namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public enum TipoDeOpcaoEnum
    {
        FullReadNone = 0,

        FullNone = 1
    }
}
