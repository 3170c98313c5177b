/*
 * Maps the type-3 detail line of a bank-104 CNAB400 file, which carries an e-mail address beside
 * the registration, agency and agreement, as a FileHelpers 400-character fixed-width record.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab400.Registros
{
    /// <summary>
    /// Fields are read and written in declaration order, with widths summing to 400. Email is
    /// left-aligned in columns 43-92, so a 20-character address gets 30 trailing spaces.
    /// TipoDeRegistro starts as "3".
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob400Detalhe3
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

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
        /// 043-092
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string Email;

        /// <summary>
        /// 093-394
        /// </summary>
        [FieldFixedLength(302), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
