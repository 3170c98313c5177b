/*
 * Defines the optional 1-type message line that follows a detail line in the Sofisa remittance,
 * with five 40-column message slots, fixed wallet and filler fields and the record's sequence
 * number. The fields add up to 400 columns. The generator builds it only when titles are entered
 * and at least one qualifying message exists.
 */
using FileHelpers;
// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe2Sofisa
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// Left aligned with blank padding, so a short message gets trailing blanks.
        /// </summary>
        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem5;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Reservado1="      ";

        /// <summary>
        /// "109" right-aligned with '0' fill becomes seventeen zeros followed by 109.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira="109";  

        [FieldFixedLength(22)]
        [FieldAlign(AlignMode.Right, '0')]
        public string FormalizacaoContrato="                      ";

        /// <summary>
        /// Defaults to "N", the only value the shown generator writes.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SacadorAvalista = "N";

        /// <summary>
        /// Filled with 144 zero characters.
        /// </summary>
        [FieldFixedLength(144)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Nulos = new string('0', 144);

        /// <summary>
        /// No default; the generator always assigns the next counter value, so it must be set
        /// before writing.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
