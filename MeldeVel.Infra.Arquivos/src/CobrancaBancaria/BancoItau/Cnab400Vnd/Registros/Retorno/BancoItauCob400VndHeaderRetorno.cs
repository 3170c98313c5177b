/*
 * Maps the header line of a 400-character Itaú return file for FileHelpers: the record type "0" in
 * column 1, followed by 399 characters kept as blanks.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCob400VndHeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-400
        /// </summary>
        [FieldFixedLength(399), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
