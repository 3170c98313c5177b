using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    /// <summary>
    /// Segment L (record 3) of the 240-column vendor financing remittance: the contract, the dates and
    /// rates of the financing, the fine, the discount and the protest.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorSegmentoL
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
        public string Segmento = "L";

        /// <summary>
        /// 015-015 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 016-017 Código de movimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;

        /// <summary>
        /// 018-032 Número do documento
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 033-042 Número do contrato
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoContrato;

        /// <summary>
        /// 043-050 Data de emissão do título
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissaoTitulo;

        /// <summary>
        /// 051-058 Data do financiamento
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataFinanciamento;

        /// <summary>
        /// 059-073 Valor nominal
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNominal;

        /// <summary>
        /// 074-081 Taxa do vendedor
        /// </summary>
        [FieldFixedLength(8), FieldConverter(typeof(FiveDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaVendedor;

        /// <summary>
        /// 082-089 Taxa do comprador
        /// </summary>
        [FieldFixedLength(8), FieldConverter(typeof(FiveDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaComprador;

        /// <summary>
        /// 090-091 Moeda do vendedor
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MoedaDoVendedor;

        /// <summary>
        /// 092-093 Moeda do comprador
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Moeda;

        /// <summary>
        /// 094-101 Data do primeiro vencimento
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataPrimeiroVencimento;

        /// <summary>
        /// 102-109 Data do vencimento final
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataFinalVencimento;

        /// <summary>
        /// 110-110 Tipo de vencimento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeVencimento;

        /// <summary>
        /// 111-112 Periodicidade do vencimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string PeriodicidadeDoVencimento;

        /// <summary>
        /// 113-114 Quantidade de parcelas
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeParcelas;

        /// <summary>
        /// 115-115 Forma de pagamento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string FormaDePagamento;

        /// <summary>
        /// 116-116 Tipo de equalização
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeEqualizacao;

        /// <summary>
        /// 117-117 Modalidade da equalização
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ModalidadeDaEqualizacao;

        /// <summary>
        /// 118-125 Data da primeira repactuação
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataPrimeiraRepactuacao;

        /// <summary>
        /// 126-133 Data da última repactuação
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataUltimaRepactuacao;

        /// <summary>
        /// 134-135 Periodicidade da repactuação
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string PeriodicidadeDaRepactuacao;

        /// <summary>
        /// 136-136 Código da multa
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 137-144 Data da multa
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataMulta;

        /// <summary>
        /// 145-159 Valor/percentual da multa
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPercentualMulta;

        /// <summary>
        /// 160-160 Código do desconto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDesconto;

        /// <summary>
        /// 161-168 Data do desconto
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto;

        /// <summary>
        /// 169-183 Valor/percentual do desconto
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPercentualDesconto;

        /// <summary>
        /// 184-191 Nova data de vencimento
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaDataDeVencimento;

        /// <summary>
        /// 192-199 Nova taxa do vendedor
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoVendedor;

        /// <summary>
        /// 200-207 Nova taxa do comprador
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoComprador;

        /// <summary>
        /// 208-208 Forma de pagamento do IOF
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string FormaDePagamentoDoIof;

        /// <summary>
        /// 209-210 Prazo para débito e transferência
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string PrazoParaDebitoETransferencia;

        /// <summary>
        /// 211-211 Código para protesto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoProtesto;

        /// <summary>
        /// 212-213 Dias para protesto
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasProtesto;

        /// <summary>
        /// 214-228 Valor do abatimento
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 229-230 Espécie do título
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieDoTitulo;

        /// <summary>
        /// 231-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
