/*
 * Describes the type-4 line of the 400-character file, which lists up to three invoices. Each
 * invoice has a 15-position number, a 13-position value through TwoDecimalsConverter, a
 * six-position emission date and a 44-position access key. The invoices are followed by 159 blanks
 * and the six-character sequence, with all fields laid out in declaration order by FileHelpers.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab400.Registros
{
    /// <summary>
    /// Each invoice group is 15 + 13 + 6 + 44 = 78 wide, so the three groups fill 002-235 and
    /// Brancos starts at 236. The DataEmissao fields here are plain strings zero-filled on the
    /// left, not DateTime fields with a ddMMyy converter as in the type-1 record. The caller
    /// therefore passes them already as six characters. A fourth group would need its 78 positions
    /// taken out of Brancos.
    /// </summary>
    [FixedLengthRecord]
    public class BancoIndustrialCob400Detalhe4
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-016
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal1;

        /// <summary>
        /// 017-029
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNota1;

        /// <summary>
        /// 030-035
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao1;

        /// <summary>
        /// 036-079
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso1;

        /// <summary>
        /// 080-094
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal2;

        /// <summary>
        /// 095-107
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNota2;

        /// <summary>
        /// 108-113
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao2;

        /// <summary>
        /// 114-157
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso2;

        /// <summary>
        /// 158-172
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NotaFiscal3;

        /// <summary>
        /// 173-185
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNota3;

        /// <summary>
        /// 186-191
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao3;

        /// <summary>
        /// 192-235
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso3;

        /// <summary>
        /// 236-394
        /// </summary>
        [FieldFixedLength(159), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
