using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// One file exchanged with a VAN: to send, the file on disk and its account; to fetch, the
    /// folder to save into and how to find the return files. After processing it carries the
    /// outcome and what each API call sent and received.
    /// </summary>
    public class ArquivoVan : IDocumento
    {
        public ArquivoVan()
        {
            DadosArquivoApi = new List<ArquivoVanDadoApi>();
        }

        public ProcessoVanEnum ProcessoVan { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// The file to send, or the folder the fetched files are saved into.
        /// </summary>
        public string FilePath { get; set; }

        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string ContaBancaria { get; set; }

        /// <summary>
        /// The file's date as dd/MM/yyyy.
        /// </summary>
        public string DataArquivo { get; set; }

        /// <summary>
        /// When set, return files are looked for by the names TemplateNomeArquivoRetorno gives
        /// for the account instead of by date.
        /// </summary>
        public bool BuscarArquivoRetornoPorNomeConfigurado { get; set; }
        public string TemplateNomeArquivoRetorno { get; set; }

        public bool ErroNoProcesso { get; set; }
        public string MensagemErro { get; set; }

        /// <summary>
        /// The VAN gave the file with no content.
        /// </summary>
        public bool ArquivoVazio { get; set; }

        /// <summary>
        /// When the file was fetched from the VAN.
        /// </summary>
        public DateTime DataHoraDoDownload { get; set; }

        public List<ArquivoVanDadoApi> DadosArquivoApi { get; set; }
    }
}
