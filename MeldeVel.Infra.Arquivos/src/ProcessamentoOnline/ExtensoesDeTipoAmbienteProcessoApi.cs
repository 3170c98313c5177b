/*
 * An extension that groups environment types by their data source: Producao and Simulacao both
 * return true, and any other value returns false.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public static class ExtensoesDeTipoAmbienteProcessoApi
    {
        /// <summary>
        /// Indica se o tipo de ambiente usa dados de produção da API e da empresa.
        /// O ambiente de simulação também usa os dados de produção.
        /// </summary>
        public static bool UsaDadosDeProducao(this EnumTipoAmbienteProcessoApi tipoDeAmbiente)
        {
            return tipoDeAmbiente == EnumTipoAmbienteProcessoApi.Producao
                || tipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao;
        }
    }
}
