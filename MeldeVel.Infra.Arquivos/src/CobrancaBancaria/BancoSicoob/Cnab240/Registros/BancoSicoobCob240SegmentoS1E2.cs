using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicoob.Cnab240.Registros
{
    /// <summary>
    /// Segment S (record 3): a message line to print on the slip (print types 1 and 2).
    /// </summary>
    [FixedLengthRecord]
    public class BancoSicoobCob240SegmentoS1E2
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
        public string Segmento = "S";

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
        /// 018-018 Identificação da impressão (1 frente, 2 verso)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoImpressao;

        /// <summary>
        /// 019-020 Número da linha a ser impressa
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string NumeroLinha;

        /// <summary>
        /// 021-160 Mensagem a ser impressa
        /// </summary>
        [FieldFixedLength(140), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem;

        /// <summary>
        /// 161-162 Tipo do caracter a ser impresso
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoCaracter;

        /// <summary>
        /// 163-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(78), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
