/*
 * Describes the 240-character file header line (record type 0) of the cheque return file for
 * FileHelpers. FixedMode.ExactLength rejects lines of any other length, and the fields are laid
 * end to end in declaration order, so their widths must keep summing to 240. Only DataGeracao is
 * converted to a typed value; the time, the sequence number and the other numbers stay as strings.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240HeaderRet
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigito;

        /// <summary>
        /// Twelve digits, zero-padded on the left; the lot header splits the same span into Zeros2
        /// and a five-digit Conta.
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoAgenciaEConta;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// Left-aligned, so when written the default name is followed by spaces up to thirty
        /// characters.
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco = "BANCO ITAU SA";

        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRetorno;

        /// <summary>
        /// Parsed with the ddMMyyyy pattern: the eight characters must be day, month and four-digit
        /// year with no separators, or FileHelpers fails the read of the line.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string HoraGeracao;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        [FieldFixedLength(20), FieldAlign(AlignMode.Right, ' ')]
        public string ReservadoBanco;

        [FieldFixedLength(49), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string LayoutArquivo = "060";

    }
}
