/*
 * Maps the type-5 line of the Itaú CNAB400 Vendor remittance, which holds EmailDoPagador, onto a
 * 400-character FileHelpers record with the same fields as BancoItauCob400DdpDetalhe5.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros
{
    /// <summary>
    /// The widths 1+50+343+6 total 400. EmailDoPagador is left-aligned, so a short address gets
    /// trailing spaces up to position 51.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob400VndDetalhe5
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-051
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string EmailDoPagador;

        /// <summary>
        /// 052-394
        /// </summary>
        [FieldFixedLength(343), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
