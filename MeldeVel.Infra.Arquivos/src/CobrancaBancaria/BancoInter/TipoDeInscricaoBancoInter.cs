/*
 * Holds the string codes for inscription types: Cpf, Cnpj, PIS_PASEP and NaoTem.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter
{
    public class TipoDeInscricaoBancoInter
    {
        public const string Cpf = "01";
        public const string Cnpj = "02";
        public const string PIS_PASEP = "03";
        public const string NaoTem = "98";
    }
}
