/*
 * Maps one 400-character detail line of a Banco Ribeirão Preto CNAB 400 return file through
 * FileHelpers, which reads and writes the fields in declaration order at the given widths; those
 * widths add up to exactly 400. Amounts go through TwoDecimalsConverter and two dates through the
 * standard ddMMyy converter. The credit date goes through the nested converter, which accepts
 * blank or zero-filled values.
 */
using FileHelpers;
using System;
using System.Globalization;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400.Registros.Retorno
{
    [FixedLengthRecord()]
    public class RibeiraoPretoCob400RegistroTransacaoRetorno
    {
        /// <summary>
        /// The initializer only matters for records built in code; reading a line replaces it with
        /// the file's first character.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "1";

        /// <summary>
        /// Right alignment with '0' pads short values with leading zeros when a record is written,
        /// as "2" to "02"; every other '0'-aligned field behaves the same.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoInscricaoEmpresa;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]

        public string NumeroInscricaoEmpresa;

        /// <summary>
        /// Left alignment with ' ' pads short values with trailing spaces when written.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string CodigoEmpresa;

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string UsoDaEmpresa;

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]

        public string NossoNumeroEmpresa;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string NossaCarteira;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos2;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumeroDoCorrespondente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Carteira;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoOcorrencia;

        /// <summary>
        /// Unlike DataDoCredito, this uses FileHelpers' own ddMMyy converter, with no special case
        /// for blank or zero-filled dates.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataDaOcorrencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string SeuNumero;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos3;

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// A 13-character amount; the tariff, IOF, abatement, discount, paid and interest fields
        /// use the same width and converter.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]

        public decimal ValorDoTitulo;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]

        public string Agencia;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]

        public string DigitoAgencia;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Especie;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]

        public decimal TarifaDeCobranca;

        [FieldFixedLength(26)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos4;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoIof;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal Descontos;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]

        public decimal JurosMoraMulta;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]

        public string Zeros;

        [FieldFixedLength(84)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos5;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoMoeda;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string ErrosRetorno;

        [FieldFixedLength(6)]
        [FieldConverter(typeof(DataOpcionalConverter))]
        public DateTime DataDoCredito;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]

        public string Zeros2;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]

        public string NumeroSequencial;

        /// <summary>
        /// ddMMyy date that may be blank or zero-filled; such values read as default(DateTime).
        /// </summary>
        private class DataOpcionalConverter : ConverterBase
        {
            // Without this the engine never passes a blank value here and throws on it instead.
            protected override bool CustomNullHandling => true;

            /// <summary>
            /// A blank value or one of only zeros and spaces, such as "000000" or "  00  ", becomes
            /// default(DateTime). Anything else is trimmed and parsed as exactly ddMMyy in the
            /// invariant culture, so a trimmed length other than 6 or an impossible day or month
            /// throws FormatException.
            /// </summary>
            public override object StringToField(string from)
            {
                if (string.IsNullOrWhiteSpace(from) || from.Trim('0', ' ').Length == 0)
                    return default(DateTime);
                return DateTime.ParseExact(from.Trim(), "ddMMyy", CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Writes default(DateTime) back as "000000", so a zero date read from a file
            /// round-trips to the same text.
            /// </summary>
            public override string FieldToString(object from)
            {
                var data = (DateTime)from;
                return data == default(DateTime) ? "000000" : data.ToString("ddMMyy", CultureInfo.InvariantCulture);
            }
        }
    }
}
