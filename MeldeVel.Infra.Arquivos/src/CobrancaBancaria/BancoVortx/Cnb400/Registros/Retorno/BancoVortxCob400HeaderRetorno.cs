using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros.Retorno
{
    /// <summary>
    /// The header of a 400-column return file; the reader takes the bank code (077-079) and the
    /// recording date (095-100), at the positions of the CNAB 400 return header of the sibling layouts.
    /// </summary>
    [FixedLengthRecord]
    public class BancoVortxCob400HeaderRetorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-076
        /// </summary>
        [FieldFixedLength(75), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado002A076;

        /// <summary>
        /// 077-079
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        /// <summary>
        /// 080-094
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado080A094;

        /// <summary>
        /// 095-100
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDeGravacaoDoArquivo;

        /// <summary>
        /// 101-400
        /// </summary>
        [FieldFixedLength(300), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado101A400;
    }
}
