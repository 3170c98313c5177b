/*
 * Holds the comma-separated header record of an EEVD file; FileHelpers fills these public fields
 * in declaration order, so reordering them shifts every column.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd00HeaderDoArquivo
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        /// <summary>
        /// Parsed with the exact pattern ddMMyyyy, so 05032021 becomes 5 March 2021.
        /// </summary>
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeEmissao;
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeMovimento;
        public string MovimentacaoDiaria;
        public string NomeDaOperadora;
        public string NomeDaLoja;
        public string SequenciaDeMovimento;
        public string TipoDeProcessamento;
        public string VersaoDoArquivo;
    }
}
