/*
 * Holds the stored record of a payment-return file: its code, the return it belongs to, its
 * creation date and its file name.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Arquivos
{
    public class ArquivoDeRetornoDeOrdemDePagamento
    {
        public int Codigo { get; set; }
        public int CodigoDoRetornoDePagamento { get; set; }
        public DateTime DataDeCriacao { get; set; }
        public string NomeDoArquivo { get; set; }
    }
}
