/*
 * Collection slip segments numbered 1 to 7 and 9; 8 has no member and there is no zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumSegmentoDeBoletoGenerico
    {
        Prefeituras = 1,
        Saneamento = 2,
        EnergiaEletricaEGas = 3,
        Telecomunicacoes = 4,
        OrgaosGovernamentais = 5,
        CarnesEAssemelhadosOuDeemais = 6,
        MultasDeTransito = 7,
        UsoExclusivoDoBanco = 9
    }
}
