/*
 * Maps one CNAB400 remittance detail line for FileHelpers. The field order and FieldFixedLength
 * values fix each position, and the widths add up to exactly 400 characters, with TipoDeRegistro
 * in the last one. Short values are filled with the FieldAlign character: right-aligned values are
 * padded on the left, left-aligned ones on the right. Date fields are written as day, month and
 * two-digit year in six characters.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoKoboldCob400Detalhe1
    {
        [FieldFixedLength(21), FieldAlign(AlignMode.Left, ' ')] public string Brancos1;

        /// <summary>
        /// Right-aligned with '0', so a convenio of "1234" is written as "00001234".
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEndosso;

        [FieldFixedLength(32), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos3;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, '0')]
        public string Ocorrencia;

        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoTitulo;

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos4;

        /// <summary>
        /// The width is 1 and the pad character is 'D', so an empty species is written as "D".
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, 'D')]
        public string Especie;

        /// <summary>
        /// RemessaBancoKoboldCob400 never assigns TipoOperacao, so the 'F' pad character fills this
        /// single position.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, 'F')]
        public string TipoOperacao;

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoDesconto;

        /// <summary>
        /// Kept as a string, not a converted date, because the remittance writer puts either ddMMyy
        /// text or an empty string here; an empty string pads to "000000".
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroNotaFiscal;

        [FieldFixedLength(64), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos5;

        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorAbatimento;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, ' ')]
        public string Brancos6;

        /// <summary>
        /// Holds the CNPJ/CPF digits, left-aligned and space-padded to 14 positions.
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')]
        public string InscricaoPagador;

        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        [FieldFixedLength(37), FieldAlign(AlignMode.Left, ' ')]
        public string Endereco;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Uf;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        /// <summary>
        /// Preset to "1" and written at position 400, the last character of the line.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";
    }
}
