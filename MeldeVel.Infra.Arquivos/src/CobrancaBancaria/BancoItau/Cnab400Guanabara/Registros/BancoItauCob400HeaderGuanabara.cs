/*
 * Maps the header line of the Guanabara Itaú CNAB400 remittance, marked by TipoDeRegistro "0",
 * onto a 400-character FileHelpers record. Its shape differs from the DDP and Vendor headers.
 * CodigoRemessa takes two characters at 005-006, which pushes both literals one position to the
 * right. There is no account digit, and DataGeracao is a preformatted string rather than a
 * DateTime.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara.Registros
{
    /// <summary>
    /// The widths add up to 400 in declaration order. CodigoRemessa is an int right-aligned with
    /// '0', so 1 is written as "01", and ContaCliente "4567" becomes "0004567". DataGeracao must
    /// already be six characters long, because nothing here formats it and a short value only gains
    /// leading zeros.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400HeaderGuanabara
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-004
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 005-006
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        /// <summary>
        /// 007-013
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>
        /// 014-028
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>
        /// 029-030
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico;

        /// <summary>
        /// 031-035
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 036-042
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string ContaCliente;

        /// <summary>
        /// 043-048
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataGeracao;

        /// <summary>
        /// 049-088
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 089-103
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 104-394
        /// </summary>
        [FieldFixedLength(291), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
