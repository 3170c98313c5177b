/*
 * Describes one bank occurrence code with its description, a title status number and a list of
 * reason entries. The constructor creates an empty Motivos list so reasons can be added right
 * away.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Bancos.Ocorrencias
{
    public class OcorrenciaBancaria
    {
        public OcorrenciaBancaria()
        {
            Motivos = new List<OcorrenciaBancariaMotivo>();
        }

        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public int StatusTitulo { get; set; }
        public List<OcorrenciaBancariaMotivo> Motivos { get; set; }
    }

    public class OcorrenciaBancariaMotivo
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public int StatusTitulo { get; set; }
    }
}
