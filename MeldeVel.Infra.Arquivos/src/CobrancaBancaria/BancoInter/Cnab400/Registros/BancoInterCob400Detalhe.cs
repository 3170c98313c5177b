/*
 * Maps the type "1" detail line of a 400-column remittance for FileHelpers, one instance per slip:
 * account and wallet identifiers, due date, amounts, payer data, and the fine, interest and first
 * discount terms, closed by the line's sequence number. Only the due date is a DateTime that
 * FileHelpers formats itself. The limit, fine, interest and discount dates are plain strings, so
 * the caller must hand them in already as six characters. The five money fields pass through
 * TwoDecimalsConverter, and the second and third discounts live in BancoInterCob400Detalhe2.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400.Registros
{
    /// <summary>
    /// FileHelpers writes the fields in declaration order, so each field's position comment holds
    /// only while order and widths stay as they are. The widths add up to exactly 400 (1 + 3 + 5 +
    /// ... + 49 + 6), and widening any field means shrinking Brancos by the same amount. Right/'0'
    /// fields are padded on the left with zeros, so Agencia "123" becomes "00123". Left/' ' fields
    /// are padded on the right with spaces, so NomePagador "ANA" becomes "ANA" followed by 37
    /// blanks. An unset DataVencimento is DateTime's default, 01/01/0001, which ddMMyy writes as
    /// "010101".
    /// </summary>
    [FixedLengthRecord]
    public class BancoInterCob400Detalhe
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 005-009
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 010-016
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>
        /// 017-017
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoConta;

        /// <summary>
        /// 018-042
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControle;

        /// <summary>
        /// 043-048
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 049-061
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        /// <summary>
        /// 062-067
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimitePagamento;

        /// <summary>
        /// 068-069
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        /// <summary>
        /// 070-082
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 083-084
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        /// <summary>
        /// 085-098
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        /// <summary>
        /// 099-138
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 139-139
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Identificacao;

        /// <summary>
        /// 140-141
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoOcorrencia;

        /// <summary>
        /// 142-181
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        /// <summary>
        /// 182-183
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string UfPagador;

        /// <summary>
        /// 184-191
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string CepPagador;

        /// <summary>
        /// 192-216
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 217-228
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 229-238
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Multa;

        /// <summary>
        /// 239-251
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMulta;

        /// <summary>
        /// 252-257
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataMulta;

        /// <summary>
        /// 258-267
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualMulta;

        /// <summary>
        /// 268-277
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Juros;

        /// <summary>
        /// 278-290
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJuros;

        /// <summary>
        /// 291-296
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataJuros;

        /// <summary>
        /// 297-306
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualJuros;

        /// <summary>
        /// 307-316
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Desconto;

        /// <summary>
        /// 317-329
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto1;

        /// <summary>
        /// 330-339
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualDesconto1;

        /// <summary>
        /// 340-345
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto;

        /// <summary>
        /// 346-394
        /// </summary>
        [FieldFixedLength(49), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
