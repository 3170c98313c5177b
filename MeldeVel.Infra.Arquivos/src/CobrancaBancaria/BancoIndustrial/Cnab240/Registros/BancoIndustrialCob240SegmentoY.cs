using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab240.Registros
{
    /// <summary>
    /// Optional segment Y: the Pix key and transaction identifier of a hybrid slip.
    /// </summary>
    [FixedLengthRecord]
    public class BancoIndustrialCob240SegmentoY
    {
        /// <summary>
        /// 001-003 Código do banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 004-007 Lote de serviço
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// 008-008 Tipo de registro (3 detalhe)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// 009-013 Número sequencial do registro no lote
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        /// <summary>
        /// 014-014 Código do segmento do registro detalhe
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Segmento = "Y";

        /// <summary>
        /// 015-015 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 016-017 Código de movimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;

        /// <summary>
        /// 018-019 Identificação do registro opcional
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional = "03";

        /// <summary>
        /// 020-020 Tipo da chave Pix
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoChavePix;

        /// <summary>
        /// 021-097 Chave Pix do recebedor
        /// </summary>
        [FieldFixedLength(77), FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        /// <summary>
        /// 098-132 Identificador da transação (txid)
        /// </summary>
        [FieldFixedLength(35), FieldAlign(AlignMode.Left, ' ')]
        public string TxId;

        /// <summary>
        /// 133-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(108), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
