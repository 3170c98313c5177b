using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago.V107
{
    /// <summary>
    /// Header line of the Pago V1.07 file: the record type, the operator name in columns 2 to 31
    /// ("PAGO SA", which the layout identification and the reader check), the file date
    /// (yyyyMMdd) and the partner project, which the reader takes as the branch number; the rest
    /// of the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Pago0HeaderArquivoV107
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(30)]
        [FieldTrim(TrimMode.Both)]
        public string NomeDaOperadora;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDoArquivo;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string ProjetoParceiro;

        [FieldFixedLength(941)]
        [FieldOptional]
        public string Registro;
    }
}
