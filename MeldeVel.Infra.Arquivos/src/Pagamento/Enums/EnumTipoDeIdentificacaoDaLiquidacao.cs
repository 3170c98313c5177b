/*
 * How a settlement is identified, numbered 1 to 3, no zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTipoDeIdentificacaoDaLiquidacao
    {
        CnpjDoBeneficiario = 1,
        NumeroDeNotaFiscal = 2,
        CnpjDeTerceirosFilial = 3
    }
}
