/*
 * Groups the inputs for one export: boleto images paired with their streams, DANFE names, a target
 * directory or file name, reports to print and copy counts. The constructor creates only
 * NomesDosDanfes, so BoletosImagem and RelatorioImpressao stay null until they are assigned.
 */
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public class ExportacaoParametro
    {
        public ExportacaoParametro()
        {
            NomesDosDanfes = new List<string>();
        }

        public List<KeyValuePair<BoletoDeCobranca, MemoryStream>> BoletosImagem { get; set; } 
        
        public List<string> NomesDosDanfes { get; set; }

        public string DiretorioOuNomeDoArquivo { get; set; }

        public List<RelatorioModeloFatura> RelatorioImpressao { get; set; }

        public int NumeroCopiaBoletos { get; set; }

        public int NumeroCopiaDanfe { get; set; }
    }
}
