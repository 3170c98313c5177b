/*
 * Date choice for return processing: occurrence (zero default), credit, or both.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public enum DataBaixaRetornoEnum
    {
        DataDaOcorrencia = 0,

        DataDoCredito = 1,

        DataOcorrenciaEDataCredito = 2,
    }
}
