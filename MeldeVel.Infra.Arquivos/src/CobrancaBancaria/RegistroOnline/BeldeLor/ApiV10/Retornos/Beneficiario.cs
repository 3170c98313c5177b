/*
 * Empty type with no members, so it carries no reply data.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos
{
    public class Beneficiario
    {
    }
}
