using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco
{
    public partial class LancamentoExtratoBradesco
    {
        /// <summary>
        /// The bank's entry codes with their categories, kept in Formatos\Extrato\LancamentosExtratoBradesco.xml
        /// next to the program so they can be maintained without a new build. Without the file the
        /// table is empty and every entry keeps the occurrence type of its own answer.
        /// </summary>
        public List<LancamentoExtratoBradesco> ObterLancamentos()
        {
            var arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Formatos", "Extrato", "LancamentosExtratoBradesco.xml");
            if (!File.Exists(arquivo))
                return new List<LancamentoExtratoBradesco>();

            using (var leitor = File.OpenRead(arquivo))
                return (List<LancamentoExtratoBradesco>)new XmlSerializer(typeof(List<LancamentoExtratoBradesco>)).Deserialize(leitor);
        }
    }
}
