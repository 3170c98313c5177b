using System;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// What one VAN API call for a file sent and received, kept for the integration history.
    /// </summary>
    public class ArquivoVanDadoApi
    {
        public string ConteudoEnvio { get; set; }
        public string ConteudoRetorno { get; set; }
        public DateTime DataProcesamento { get; set; }

        /// <summary>
        /// Size of the file, as the reader computes it.
        /// </summary>
        public int Tamanho { get; set; }
    }
}
