/*
 * Describes a 400-character detail line whose first character is 2: a 320-character e-mail or
 * message block at positions 2–321, then two extra discount date/value pairs, with fields mapped
 * by FileHelpers in declaration order.
 */
using MeldeVel.Infra.Arquivos.Conversores;
using FileHelpers;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros
{
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe2
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "2";

        [FieldFixedLength(320)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EmailDoPagadorOuMensagem;

        /// <summary>
        /// These limit dates are six-character text the caller formats, zero-padded on the left,
        /// while the paired values go through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteParaConcessaoDeDesconto2;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoDesconto2;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteParaConcessaoDeDesconto3;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoDesconto3;

        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado360A394;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
