using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V8
{
    /// <summary>
    /// Header line, laid out as the V10.1 header: the CEADM100 tag at offset 23 and the layout
    /// version at 91, where the layout identification and the reader look for them. Lines shorter
    /// than the full width are still accepted.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet0HeaderArquivoV8
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;
        /// <summary>
        /// A date that does not match ddMMyyyy makes FileHelpers fail the record, so a blank or
        /// zero-filled date is rejected.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoArquivo;
        /// <summary>
        /// Kept as text so leading zeros survive, for example "093015".
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraDoArquivo;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoProcessamento;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ArquivoEVersao;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaFilial;
        /// <summary>
        /// Kept as a string so the leading zeros of the 14-digit number are preserved.
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CnpjAdquirente;
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaAdquirente;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRemessa;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodigoAdquirente;
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string VersaoDoLayout;
        /// <summary>
        /// Optional so headers that stop before this filler still parse.
        /// </summary>
        [FieldFixedLength(284)]
        [FieldAlign(AlignMode.Left, ' ')]
        [FieldOptional()]
        public string UsoGetNet;
    }
}
