/*
 * Lays out the 400-character type "5" record for a drawer or guarantor party. It holds a
 * two-character registration kind, a fourteen-digit registration number and a short address split
 * into street, postcode, district, city and state, followed by 330 blanks and the sequence number.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400.Registros
{
    /// <summary>
    /// The address windows are narrow: Logradouro holds only 10 characters and Bairro 12, so
    /// callers must fit the text to these widths. Cep is zero-padded on the left, so a postcode
    /// given without leading zeros still fills all 8 positions.
    /// </summary>
    [FixedLengthRecord]
    public class BancoLusoCob400RegistroSacador
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoInscricao;

        /// <summary>
        /// 004-017
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// 018-027
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Logradouro;

        /// <summary>
        /// 028-035
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 036-047
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        /// <summary>
        /// 048-062
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        /// <summary>
        /// 063-064
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Estado;

        /// <summary>
        /// 065-394
        /// </summary>
        [FieldFixedLength(330), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;
    }
}
