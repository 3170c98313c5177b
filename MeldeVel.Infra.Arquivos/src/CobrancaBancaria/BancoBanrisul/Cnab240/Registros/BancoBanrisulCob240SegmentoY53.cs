using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanrisul.Cnab240.Registros
{
    /// <summary>
    /// Optional segment Y: how the slip may be paid partly.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBanrisulCob240SegmentoY53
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
        public string CodigoRegistroOpcional = "53";

        /// <summary>
        /// 020-020 Identificação do tipo de pagamento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoTipoPagamento;

        /// <summary>
        /// 021-022 Quantidade de pagamentos possíveis
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadePagamentosPossiveis;

        /// <summary>
        /// 023-023 Tipo do valor informado (máximo)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoValorMaximo;

        /// <summary>
        /// 024-038 Valor máximo
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximo;

        /// <summary>
        /// 039-039 Tipo do valor informado (mínimo)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoValorMinimo;

        /// <summary>
        /// 040-054 Valor mínimo
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimo;

        /// <summary>
        /// 055-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(186), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
