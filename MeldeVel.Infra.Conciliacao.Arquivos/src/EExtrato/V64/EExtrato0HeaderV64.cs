using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    /// <summary>
    /// Header line of the e-Extrato V64 file: the record type, the file version ("005", which the
    /// reader checks), the file date, the sales period and the operator name ("EEXTRATO"); the
    /// rest of the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class EExtrato0HeaderV64
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(3)]
        public string VersaoDoArquivo;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataArquivo;

        [FieldFixedLength(8)]
        public string InicioPeriodoVenda;

        [FieldFixedLength(8)]
        public string FinalPeridoVenda;

        [FieldFixedLength(8)]
        public string NomeDaOperadora;

        [FieldFixedLength(964)]
        [FieldOptional]
        public string Registro;
    }
}
