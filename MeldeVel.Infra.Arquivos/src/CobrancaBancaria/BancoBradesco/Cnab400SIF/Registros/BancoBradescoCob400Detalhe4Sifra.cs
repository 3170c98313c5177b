using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SIF.Registros
{
    /// <summary>
    /// Detail "4": the electronic invoice of the slip, with its kind and status.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe4Sifra
    {
        /// <summary>
        /// 001-001 Identificação do registro (4 nota fiscal)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-003 Tipo da nota fiscal
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDaNota;

        /// <summary>
        /// 004-005 Situação da nota fiscal
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string StatusDaNota;

        /// <summary>
        /// 006-049 Chave de acesso da nota fiscal eletrônica
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso;

        /// <summary>
        /// 050-394 Brancos
        /// </summary>
        [FieldFixedLength(345), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
