/*
 * Maps the type-2 detail line of a bank-104 CNAB400 file as a FileHelpers 400-character
 * fixed-width record. It carries the payer registration, agency, agreement and NossoNumero, along
 * with wallet, occurrence and bank code. Fields are taken in declaration order; their widths add
 * up to 400, with Brancos filling columns 63-394.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab400.Registros
{
    /// <summary>
    /// TipoDeRegistro starts as "2", which sets this line apart from the header "0", the type-1 and
    /// type-3 details and the trailer "9". Brancos, if left empty, is padded with 332 spaces, and
    /// SequencialArquivo "12" is written as "000012".
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob400Detalhe2
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        /// <summary>
        /// 002-015
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// 016-017
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        /// <summary>
        /// 018-022
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 023-042
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        /// <summary>
        /// 043-054
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 055-057
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>
        /// 058-059
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// 060-062
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 063-394
        /// </summary>
        [FieldFixedLength(332), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
