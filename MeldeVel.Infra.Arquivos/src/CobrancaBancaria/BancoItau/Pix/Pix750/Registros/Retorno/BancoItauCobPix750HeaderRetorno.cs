/*
 * Maps the type "0" header line of the 750-character Pix return file. DataGeracao is parsed from
 * columns 2-7 with the ddMMyy pattern and fails on text that is not such a date. IspbRecebedor
 * takes ten space-padded characters, and 733 blanks fill the rest with no sequence number.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Pix.Pix750.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCobPix750HeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-007
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 008-017
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string IspbRecebedor;

        /// <summary>
        /// 018-750
        /// </summary>
        [FieldFixedLength(733), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
