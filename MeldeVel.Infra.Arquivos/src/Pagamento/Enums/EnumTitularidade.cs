/*
 * Same or different account holder; zero, the default, means different.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTitularidade
    {
        TitularidadeDiferente = 0,
        MesmaTitularidade = 1
    }
}
