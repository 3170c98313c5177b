/*
 * Fine-flag codes; the remessa writes ConsiderarMulta only for a positive percentage.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    public class TipoMultaVortxCob
    {
        public const string SemMulta = "0";
        public const string ConsiderarMulta = "2";
    }
}
