using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400.Registros
{
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe8
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "8";

        /// <summary>
        /// 002-011
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDePagamento;

        /// <summary>
        /// 012-017
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeDePagamentos;

        /// <summary>
        /// 018-027
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoChavePix;

        /// <summary>
        /// 028-037
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        /// <summary>
        /// 038-047
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Txid;

        /// <summary>
        /// 048-057
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string TipoValorInformado;

        /// <summary>
        /// 058-394
        /// </summary>
        [FieldFixedLength(337), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
