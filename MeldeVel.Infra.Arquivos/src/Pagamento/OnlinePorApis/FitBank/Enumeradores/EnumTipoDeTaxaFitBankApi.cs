/*
 * Tells where a FitBank API fee comes from: sent in the request (0), configured (1), or none
 * charged (2).
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumTipoDeTaxaFitBankApi
    {
        [Description("Taxa Enviada na Requisição")]
        TaxaEnviadaNaRequisicao = 0,
        [Description("Taxa Configurada")]
        TaxaConfigurada = 1,
        [Description("Não Cobra Taxa")]
        NaoCobraTaxa = 2,
    }
}
