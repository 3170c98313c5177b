using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe3Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// Numbered by the reader in file order, after the Detalhe1 it belongs to; not in the file.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 012-013
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoErroPix;

        /// <summary>
        /// 014-023
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string QrCodePix;

        /// <summary>
        /// 024-400
        /// </summary>
        [FieldFixedLength(377), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
