/*
 * Batch purpose codes, contiguous 0 to 10, mostly payroll kinds; FolhaMensal is zero and so is the
 * default.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTipoDeFinalidadeDoLoteGenerico
    {
        FolhaMensal = 0,
        FolhaQuinzenal = 1,
        FolhaComplementar = 2,
        DecimoTerceiroSalario = 3,
        ParticipacaoDeResultados = 4,
        InformeDeRendimentos = 5,
        Ferias = 6,
        Rescisao = 7,
        RescisaoComplementar = 8,
        Outros = 9,
        DebitoContaInvestimento = 10
    }
}
