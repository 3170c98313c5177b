/*
 * Clearing house codes; each member's value equals the number in its name.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc.CNAB240.Enumeradores
{
    public enum HsbcEnumCodigoCamaraCompensadora
    {
        CodigoCamara018 = 018,
        CodigoCamara700 = 700,
        CodigoCamara888 = 888
    }
}
