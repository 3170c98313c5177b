/*
 * Pairs a source string with a fiscal file model and a Type, all set once in the constructor and
 * read-only afterwards.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public class CorrelacaoDeArquivoFiscal
    {
        public CorrelacaoDeArquivoFiscal(string origem, ModeloFiscalDeArquivoEnum modeloFiscal, Type tipo)
        {
            this.Origem = origem;
            this.ModeloFiscal = modeloFiscal;
            this.Tipo = tipo;
        }

        public string Origem { get; }
        public ModeloFiscalDeArquivoEnum ModeloFiscal { get; }
        public Type Tipo { get; }
    }
}
