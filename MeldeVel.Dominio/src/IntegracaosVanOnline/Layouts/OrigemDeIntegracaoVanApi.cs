using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using System;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Layouts
{
    /// <summary>
    /// One contract or statement setup whose return files are fetched from a VAN, with the VAN and
    /// the period asked for.
    /// </summary>
    public class OrigemDeIntegracaoVanApi
    {
        public ProcessoVanEnum ProcessoVanEnum { get; set; }
        public string VersaoApi { get; set; }
        public string DescricaoApi { get; set; }
        public string UrlProcessoApi { get; set; }
        public VanOnlineApi VanOnlineApi { get; set; }
        /// <summary>
        /// The contract or statement setup behind this origin, cast by the service after the
        /// process kind.
        /// </summary>
        public object OrigemIntegracao { get; set; }
        public DateTime DataDeOperacaoInicial { get; set; }
        public DateTime DataDeOperacaoFinal { get; set; }
    }
}
