/*
 * Environment an online API process runs against: not set (0, the enum default), test, production
 * or simulation.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public enum EnumTipoAmbienteProcessoApi
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Teste")]
        Teste = 1,
        [Description("Produção")]
        Producao = 2,
        [Description("Simulação")]
        Simulacao = 3,
    }
}
