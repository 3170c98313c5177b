/*
 * Bank-neutral DDA collection portfolio kinds, numbered 1 to 5 with no zero member.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    public enum EnumDdaModalidadeCarteiraGenerico
    {
        CobrancaSimples = 1,
        CobrancaVinculada = 2,
        CobrancaCaucionada = 3,
        CobrancaDdescontada = 4,
        CobrancaVendor = 5
    }
}
