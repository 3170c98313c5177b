using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Header line of the Rede EEFI (financial) file, fixed width: the record type, the issue date
    /// (ddMMyyyy), the acquirer and file names, the merchant, sequence and group, and the kind of
    /// movement ("diário" or "reprocessamento"), which the reader takes; the rest of the line is
    /// kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi030HeaderDoArquivo
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeEmissao;

        [FieldFixedLength(8)]
        [FieldTrim(TrimMode.Both)]
        public string Adquirente;

        [FieldFixedLength(34)]
        [FieldTrim(TrimMode.Both)]
        public string DescricaoDoArquivo;

        [FieldFixedLength(22)]
        [FieldTrim(TrimMode.Both)]
        public string NomeComercial;

        [FieldFixedLength(6)]
        public string Sequencia;

        [FieldFixedLength(9)]
        public string NumeroDoGrupo;

        [FieldFixedLength(15)]
        [FieldTrim(TrimMode.Both)]
        public string TipoDeMovimento;

        [FieldFixedLength(895)]
        [FieldOptional]
        public string Registro;
    }
}
