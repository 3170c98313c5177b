/*
 * Plain record of one service error: service name, message, error text, time and file identifier.
 */
using System;

namespace MeldeVel.Dominio.LogsServicos
{
    public class LogServicoErro
    {
        public int Codigo { get; set; }
        public string NomeServico { get; set; }
        public string MensagemErro { get; set; }
        public string Erro { get; set; }
        public DateTime DataErro { get; set; }
        public string IdArquivo { get; set; }
    }
}
