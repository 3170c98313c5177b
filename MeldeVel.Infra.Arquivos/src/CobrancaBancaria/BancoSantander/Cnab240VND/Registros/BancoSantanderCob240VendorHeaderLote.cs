/*
 * Describes the 240-character batch header line that opens each batch of the vendor return, for
 * the FileHelpers fixed-length engine, with offsets set by the declared widths in order (they sum
 * to 240). The reader picks this type when characters 7 and 8 read "1T", that is TipoDeRegistro
 * followed by TipoOperacao. It then groups K segments under each such header by comparing
 * LoteDeServico as text.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorHeaderLote
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// Compared as a string with SegmentoK.LoteDeServico, so both must carry the same
        /// four-character zero-padded text, for example "0001".
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// The reader only recognises batch header lines that have "T" in this position (offset 8).
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoOperacao;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoServico;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Convenio;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDv;

        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaConta;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
        public string ContaDv;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
        public string AgenciaContaDv;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NumeroRemessa;

        /// <summary>
        /// Eight characters parsed with the ddMMyyyy pattern; the reader does not use it when
        /// building occurrences.
        /// </summary>
        [FieldFixedLength(8),
            FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;

        [FieldFixedLength(122), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string LayoutLote = "010";
    }
}
