using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// Segment P (record 3): the slip's account, own number, due date, value, interest, discount,
    /// protest and write-off.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaCob240SegmentoP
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
        public string Segmento = "P";

        /// <summary>
        /// 015-015 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 016-017 Código de movimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string AcaoRemessa;

        /// <summary>
        /// 018-022 Agência mantenedora da conta
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 023-023 Dígito verificador da agência
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigito;

        /// <summary>
        /// 024-035 Número da conta corrente
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 036-036 Dígito verificador da conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        /// <summary>
        /// 037-037 Dígito verificador da agência/conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaContaDigito;

        /// <summary>
        /// 038-057 Identificação do título no banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumeroComDigito;

        /// <summary>
        /// 058-058 Código da carteira
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaCarteira;

        /// <summary>
        /// 059-059 Forma de cadastramento do título no banco
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string FormaDeCadastramento;

        /// <summary>
        /// 060-060 Tipo de documento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDocumento;

        /// <summary>
        /// 061-061 Identificação da emissão do boleto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string EmissaoBoleto;

        /// <summary>
        /// 062-062 Identificação da distribuição
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string DistribuicaoBoleto;

        /// <summary>
        /// 063-077 Número do documento de cobrança
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 078-085 Data de vencimento do título
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 086-100 Valor nominal do título
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 101-105 Agência encarregada da cobrança
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        /// <summary>
        /// 106-106 Dígito verificador da agência cobradora
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaCobrancaDac;

        /// <summary>
        /// 107-108 Espécie do título
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        /// <summary>
        /// 109-109 Identificação de título aceito/não aceito
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceito;

        /// <summary>
        /// 110-117 Data da emissão do título
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 118-118 Código do juros de mora
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoJuros;

        /// <summary>
        /// 119-126 Data do juros de mora
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataJuros;

        /// <summary>
        /// 127-141 Juros de mora por dia/taxa
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDia;

        /// <summary>
        /// 142-142 Código do desconto 1
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDesconto1;

        /// <summary>
        /// 143-150 Data do desconto 1
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataDesconto1;

        /// <summary>
        /// 151-165 Valor/percentual a ser concedido
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto1;

        /// <summary>
        /// 166-180 Valor do IOF a ser recolhido
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;

        /// <summary>
        /// 181-195 Valor do abatimento
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 196-220 Identificação do título na empresa
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 221-221 Código para protesto
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoProtesto;

        /// <summary>
        /// 222-223 Número de dias para protesto
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DiasProtesto;

        /// <summary>
        /// 224-224 Código para baixa/devolução
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBaixaDevolucao;

        /// <summary>
        /// 225-227 Número de dias para baixa/devolução
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string DiasParaBaixaDevolucao;

        /// <summary>
        /// 228-229 Código da moeda
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMoeda;

        /// <summary>
        /// 230-239 Número do contrato da operação de crédito
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoContrato;

        /// <summary>
        /// 240-240 Uso livre banco/empresa ou autorização de pagamento parcial
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AutorizaPagtoParceial;
    }
}
