/*
 * Holds the criteria for finding a fiscal document file: a directory, an optional document date,
 * fixed file names, an optional name pattern with an extension, and the document object. It starts
 * with an empty name list and period-variable resolution turned on.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public class BuscaDeArquivoFiscal
    {
        public BuscaDeArquivoFiscal()
        {
            this.NomesFixos = new List<string>();
            this.ResolverVariaveisDePeriodo = true;
        }

        public bool ResolverVariaveisDePeriodo { get; set; }

        public string Diretorio { get; set; }
        public DateTime? DataDoDocumentoFiscal { get; set; }

        public bool UsarPadraoDeNome { get; set; }
        public string PadraoDeNome { get; set; }
        public string Extensao { get; set; }

        public object DocumentoFiscal { get; set; }

        public List<string> NomesFixos { get; set; }

        /// <summary>
        /// The pattern is appended only when it is enabled and non-blank. For example, names a and
        /// b with pattern p give "a, b, padrão [p]".
        /// </summary>
        public string DescricaoDosNomesProcurados => this.UsarPadraoDeNome && !string.IsNullOrWhiteSpace(this.PadraoDeNome) ?
            string.Join(", ", this.NomesFixos) + ", padrão [" + this.PadraoDeNome + "]" :
            string.Join(", ", this.NomesFixos);
    }
}
