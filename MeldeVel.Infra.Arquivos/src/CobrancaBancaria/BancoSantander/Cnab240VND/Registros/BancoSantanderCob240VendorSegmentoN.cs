using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    /// <summary>
    /// Segment N (record 3) of the 240-column vendor financing return: the payment or write-off of a
    /// parcel.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorSegmentoN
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
        public string Segmento = "N";

        /// <summary>
        /// 015-016 Código de movimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRetorno;

        /// <summary>
        /// 017-019 Motivo da ocorrência
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string MotivoOcorrencia;

        /// <summary>
        /// 020-034 Valor no vencimento
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNoVencimento;

        /// <summary>
        /// 035-042 Data da baixa ou liquidação
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataBaixaLiquidacao;

        /// <summary>
        /// 043-057 Valor pago
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 058-072 Valor de juros de mora
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosMora;

        /// <summary>
        /// 073-087 Valor do IOF sobre o atraso
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorDoIofSobreAtraso;

        /// <summary>
        /// 088-102 Valor da multa
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorDaMulta;

        /// <summary>
        /// 103-117 Valor do desconto
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal Desconto;

        /// <summary>
        /// 118-132 Valor da equalização
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorDaEqualizacao;

        /// <summary>
        /// 133-133 Situação do contrato
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string SituacaoDoContrato;

        /// <summary>
        /// 134-134 Situação da parcela
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string SituacaoDaParcela;

        /// <summary>
        /// 135-142 Nova data de vencimento
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaDataDeVencimento;

        /// <summary>
        /// 143-150 Nova taxa do vendedor
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoVendedor;

        /// <summary>
        /// 151-158 Nova taxa do comprador
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoComprador;

        /// <summary>
        /// 159-159 Código do desconto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoDesconto;

        /// <summary>
        /// 160-167 Data do desconto
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataDoDesconto;

        /// <summary>
        /// 168-182 Valor/percentual do desconto
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorPercentualDoDesconto;

        /// <summary>
        /// 183-183 Código para protesto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoParaProtesto;

        /// <summary>
        /// 184-185 Dias para protesto
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasParaProtesto;

        /// <summary>
        /// 186-200 Valor do abatimento
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 201-215 Valor concentrado
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorConcentrado;

        /// <summary>
        /// 216-223 Percentual de concentração
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string PercentualDeConcentracao;

        /// <summary>
        /// 224-238 Descrição dos encargos do comprador
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string DescricaoDosEncargosDoComprador;

        /// <summary>
        /// 239-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
