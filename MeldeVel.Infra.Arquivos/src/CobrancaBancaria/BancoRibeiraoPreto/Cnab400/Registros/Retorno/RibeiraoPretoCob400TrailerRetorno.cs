/*
 * Maps the 400-character trailer line, record type "9", of the same Banco Ribeirão Preto CNAB 400
 * return file through FileHelpers; its seven fields, taken in declaration order, add up to exactly
 * 400 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400.Registros.Retorno
{
    [FixedLengthRecord()]
    public class RibeiraoPretoCob400TrailerRetorno
    {
        /// <summary>
        /// As in the detail record, "9" only applies to records built in code; reading takes the
        /// file's own character.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string codigoRegistro = "9";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoRetorno;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoServico;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]

        public string CodigoBanco;

        [FieldFixedLength(98)]
        [FieldAlign(AlignMode.Right, '0')]

        public string Zeros;

        [FieldFixedLength(289)]
        [FieldAlign(AlignMode.Left, ' ')]

        public string Brancos;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]

        public string NumeroSequencial;
    }
}
