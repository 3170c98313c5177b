using MeldeVel.Dominio.IntegracaosVanOnline.Enums;
using System;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Filtros
{
    /// <summary>
    /// What a screen asks of the VAN history; the service turns each field into a repository
    /// filter. Zero or empty means no filter.
    /// </summary>
    public class FiltroHistoricoIntegracaoVanApi
    {
        public string Banco { get; set; }
        public int ProcessoVan { get; set; }
        public StatusProcessamentoVanEnum Status { get; set; }
        public DateTime? DataArquivoIni { get; set; }
        public DateTime? DataArquivoFin { get; set; }
        public DateTime? DataProcessoIni { get; set; }
        public DateTime? DataProcessoFin { get; set; }
    }
}
