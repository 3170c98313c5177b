using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.FitBank.DdaV14
{
    /// <summary>
    /// The DDA methods go to the same FitBank endpoint as the payments, with the same Basic
    /// credentials and JSON body, so the payment communicator does the work.
    /// </summary>
    public class DdaOnlineFitBankComunicadorV14 : PagamentoOnlineFitBankComunicadorV1, IDdaOnlineComunicador
    {
    }
}
