using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.Impressoes
{
    /// <summary>
    /// What one print job holds: slip images, DANFE files, the invoice report or plain files, the
    /// printer and the number of copies.
    /// </summary>
    public class ImpressaoParametro
    {
        public string Impressora { get; set; }
        public bool ImpressaoIndividual { get; set; }
        public List<MemoryStream> BoletosImagem { get; set; } = new List<MemoryStream>();
        public List<string> NomesDosDanfes { get; set; } = new List<string>();
        public MemoryStream RelatorioImpressao { get; set; }
        public int NumeroCopiaBoletos { get; set; }
        public int NumeroCopiaDanfe { get; set; }
        public List<string> Arquivos { get; set; } = new List<string>();
        public int NumeroCopiaArquivos { get; set; }
        public bool ApagarArquivos { get; set; }
    }
}
