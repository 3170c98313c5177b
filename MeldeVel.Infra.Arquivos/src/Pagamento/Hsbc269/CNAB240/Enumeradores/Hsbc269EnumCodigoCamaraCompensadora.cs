/*
 * Clearing house codes whose values equal the digits in their names; CodigoCamara000 is zero, the
 * default.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores
{
    public enum Hsbc269EnumCodigoCamaraCompensadora
    {
        CodigoCamara000 = 000,
        CodigoCamara018 = 018,
        CodigoCamara700 = 700,
        CodigoCamara009 = 009
    }
}
