using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240.Registros.Retorno
{
    /// <summary>
    /// Segment U (record 3) of the return file: the values paid and credited and the dates.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob240SegmentoU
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
        public string Segmento = "U";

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
        /// 018-032 Juros/multa/encargos
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValosAcrescimos;

        /// <summary>
        /// 033-047 Valor do desconto concedido
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDescontos;

        /// <summary>
        /// 048-062 Valor do abatimento concedido/cancelado
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimentos;

        /// <summary>
        /// 063-077 Valor do IOF recolhido
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 078-092 Valor pago pelo pagador
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 093-107 Valor líquido a ser creditado
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquidoCredito;

        /// <summary>
        /// 108-122 Valor de outras despesas
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrasDespesas;

        /// <summary>
        /// 123-137 Valor de outros créditos
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosCreditos;

        /// <summary>
        /// 138-145 Data da ocorrência
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrencia;

        /// <summary>
        /// 146-153 Data da efetivação do crédito
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;

        /// <summary>
        /// 154-157 Código da ocorrência do pagador
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoOcorrenciaSacado;

        /// <summary>
        /// 158-165 Data da ocorrência do pagador
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrenciaSacado;

        /// <summary>
        /// 166-180 Valor da ocorrência do pagador
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOcorrenciaSacado;

        /// <summary>
        /// 181-210 Complemento da ocorrência do pagador
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string ComplementoOcorrenciaSacado;

        /// <summary>
        /// 211-213 Código do banco correspondente na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCorrespondente;

        /// <summary>
        /// 214-233 Nosso número no banco correspondente
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumeroBancoCorrespondente;

        /// <summary>
        /// 234-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
