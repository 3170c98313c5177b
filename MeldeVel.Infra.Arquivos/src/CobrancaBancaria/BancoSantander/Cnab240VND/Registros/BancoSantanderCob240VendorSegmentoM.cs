using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros
{
    /// <summary>
    /// Segment M (record 3) of the 240-column vendor financing return: the financed, equalised, IOF,
    /// fee and net values of the contract.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob240VendorSegmentoM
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
        public string Segmento = "M";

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
        /// 020-029 Número do contrato
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoContrato;

        /// <summary>
        /// 030-044 Número do documento
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 045-045 Forma de pagamento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string FormaDePagamento;

        /// <summary>
        /// 046-047 Quantidade de parcelas
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeParcelas;

        /// <summary>
        /// 048-049 Número da parcela
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;

        /// <summary>
        /// 050-057 Data do primeiro vencimento
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataPrimeiroVencimento;

        /// <summary>
        /// 058-065 Data de vencimento da última parcela
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimentoUltimaParcela;

        /// <summary>
        /// 066-073 Taxa do vendedor
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string TaxaDoVendedor;

        /// <summary>
        /// 074-081 Taxa do comprador
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string TaxaDoComprador;

        /// <summary>
        /// 082-083 Moeda do vendedor
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MoedaDoVendedor;

        /// <summary>
        /// 084-085 Moeda do comprador
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MoedaDoComprador;

        /// <summary>
        /// 086-093 Taxa anual do vendedor
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string TaxaAnualDoVendedor;

        /// <summary>
        /// 094-101 Taxa anual do comprador
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string TaxaAnualDoComprador;

        /// <summary>
        /// 102-102 Tipo de equalização
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeEqualizacao;

        /// <summary>
        /// 103-103 Modalidade da equalização
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ModalidadeDaEqualizacao;

        /// <summary>
        /// 104-104 Tipo de lançamento da equalização
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeLancamentoDaEqualizacao;

        /// <summary>
        /// 105-105 Forma de pagamento do IOF
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string FormaDePagamentoDoIof;

        /// <summary>
        /// 106-120 Valor nominal
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNominal;

        /// <summary>
        /// 121-135 Valor financiado
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorFinanciado;

        /// <summary>
        /// 136-150 Valor da equalização
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorEqualizacao;

        /// <summary>
        /// 151-165 Valor do IOF
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIOF;

        /// <summary>
        /// 166-180 Valor de resgate
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeResgate;

        /// <summary>
        /// 181-195 Valor da tarifa bancária
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTarifaBancaria;

        /// <summary>
        /// 196-210 Valor líquido
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquido;

        /// <summary>
        /// 211-235 Uso da empresa beneficiária
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string UsoEmpresaCedente;

        /// <summary>
        /// 236-237 Espécie do título
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieDoTitulo;

        /// <summary>
        /// 238-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
