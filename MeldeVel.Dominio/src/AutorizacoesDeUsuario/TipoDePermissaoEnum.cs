/*
 * Permission levels; Nenhuma is zero, so an unset value equals Nenhuma, and Indefinida comes last
 * at four.
 */
namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public enum TipoDePermissaoEnum
    {
        Nenhuma = 0,

        Varias = 1,

        Completa = 2,

        SomenteLeitura = 3,

        Indefinida = 4
    }
}
