using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400.Registros
{
    /// <summary>
    /// Trailer of the 400-column billing remittance; its sequence number is the file's record count.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Trailer
    {
        /// <summary>
        /// 001-001 Identificação do registro trailer
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-394 Brancos
        /// </summary>
        [FieldFixedLength(393), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
