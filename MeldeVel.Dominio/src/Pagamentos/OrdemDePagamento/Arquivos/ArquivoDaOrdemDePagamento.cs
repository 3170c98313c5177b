using System;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos
{
    /// <summary>
    /// Volume dos arquivos que foram efetivos inclusao
    /// </summary>
    public class ArquivoDaOrdemDePagamento
    {
        public int Codigo { get; set; }
        /// <summary>
        /// Ordem de Pagamento
        /// </summary>
        public int CodigoDaOrdemDePagamento { get; set; }

        public DateTime DataDeCriacao { get; set; }

        public string NomeDoArquivo { get; set; }

        /// <summary>
        /// Holds the whole file content in memory, alongside its name and creation timestamp.
        /// </summary>
        public byte[] BinarioDoArquivo { get; set; }

    }
}
