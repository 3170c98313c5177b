/*
 * Describes the 444-character type-1 detail line as 28 fixed-width fields that FileHelpers reads
 * and writes left to right in declaration order. TipoDeRegistro starts as "1", and every other
 * field is set by the caller. Codes, registration numbers, names and address are strings,
 * DataEmissao and DataVencimento are DateTime in six-character ddMMyy form, and ValorDoTitulo and
 * ValorPresente are decimal. The widest parts are the 44-column ChaveNfe and the 85 columns of
 * filler at 354-438, which keep SequencialArquivo at 439-444. Its width matches the header and
 * trailer in the same folder, which are also 444 characters.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400BRL.Registros
{
    /// <summary>
    /// Each column range follows from the running total of widths, so changing one width or moving
    /// one field shifts every later field. For example, 1+20+10+5+2+1+2+2 = 43 columns come before
    /// SeuNumero, placing it at 044-068, and its 25 columns put NossoNumero at 069-080. Text fields
    /// are left-aligned and space-padded, while codes and numbers are right-aligned and
    /// zero-padded, so a NossoNumero of "123" is written as "000000000123". A ddMMyy date keeps
    /// only two year digits, and each amount goes through TwoDecimalsConverter inside 13
    /// zero-padded columns.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob444Detalhe1BrlTrust
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-021
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string TipoPessoaCedente;

        /// <summary>
        /// 022-031
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string BancoCobranca;

        /// <summary>
        /// 032-036
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobradora;

        /// <summary>
        /// 037-038
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 039-039
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao;

        /// <summary>
        /// 040-041
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 042-043
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 044-068
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 069-080
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 081-086
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 087-092
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 093-102
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 103-115
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 116-117
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        /// <summary>
        /// 118-131
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        /// <summary>
        /// 132-171
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 172-211
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Endereco;

        /// <summary>
        /// 212-219
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 220-221
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 222-231
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Coobrigacao;

        /// <summary>
        /// 232-241
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoTermo;

        /// <summary>
        /// 242-254
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPresente;

        /// <summary>
        /// 255-298
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;

        /// <summary>
        /// 299-313
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NumeroNota;

        /// <summary>
        /// 314-353
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacadorAvalista;

        /// <summary>
        /// 354-438
        /// </summary>
        [FieldFixedLength(85), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 439-444
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
