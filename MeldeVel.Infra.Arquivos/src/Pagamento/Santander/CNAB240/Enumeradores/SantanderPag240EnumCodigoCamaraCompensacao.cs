/*
 * Santander CNAB 240 clearing-house codes per transfer kind; Pix's literal 009 is simply 9.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.CNAB240.Enumeradores
{
    public enum SantanderPag240EnumCodigoCamaraCompensacao
    {
        TedCip = 18,
        TedStr = 810,
        Doc = 700,
        Cc = 0,
        Ispb = 888,
        Pix = 009,
    }
}
