using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ONIX.Registros
{
    /// <summary>
    /// Detail "3": split of the slip's credit among up to three beneficiaries.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe3Onix
    {
        /// <summary>
        /// 001-001 Identificação do registro (3 rateio de crédito)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// 002-017 Carteira, agência e conta corrente da empresa
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaEmpresaNoBanco;

        /// <summary>
        /// 018-029 Nosso número com o dígito
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// 030-030 Código para cálculo do rateio
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCalculoRateio;

        /// <summary>
        /// 031-031 Tipo de valor informado: 1 percentual, 2 valor
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeValorInformado;

        /// <summary>
        /// 032-043 Brancos
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 044-046 Banco do beneficiário 1
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario1;

        /// <summary>
        /// 047-051 Agência do beneficiário 1
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario1;

        /// <summary>
        /// 052-052 Dígito da agência do beneficiário 1
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigitoBeneficiario1;

        /// <summary>
        /// 053-064 Conta corrente do beneficiário 1
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario1;

        /// <summary>
        /// 065-065 Dígito da conta do beneficiário 1
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigitoBeneficiario1;

        /// <summary>
        /// 066-080 Valor ou percentual do beneficiário 1
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOuPercentual1;

        /// <summary>
        /// 081-120 Nome do beneficiário 1
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario1;

        /// <summary>
        /// 121-151 Brancos
        /// </summary>
        [FieldFixedLength(31), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 152-157 Parcela
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Parcela1;

        /// <summary>
        /// 158-160 Dias de floating
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Floating1;

        /// <summary>
        /// 161-163 Banco do beneficiário 2
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario2;

        /// <summary>
        /// 164-168 Agência do beneficiário 2
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario2;

        /// <summary>
        /// 169-169 Dígito da agência do beneficiário 2
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigitoBeneficiario2;

        /// <summary>
        /// 170-181 Conta corrente do beneficiário 2
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario2;

        /// <summary>
        /// 182-182 Dígito da conta do beneficiário 2
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigitoBeneficiario2;

        /// <summary>
        /// 183-197 Valor ou percentual do beneficiário 2
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOuPercentual2;

        /// <summary>
        /// 198-237 Nome do beneficiário 2
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario2;

        /// <summary>
        /// 238-268 Brancos
        /// </summary>
        [FieldFixedLength(31), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        /// <summary>
        /// 269-274 Parcela
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Parcela2;

        /// <summary>
        /// 275-277 Dias de floating
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Floating2;

        /// <summary>
        /// 278-280 Banco do beneficiário 3
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario3;

        /// <summary>
        /// 281-285 Agência do beneficiário 3
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario3;

        /// <summary>
        /// 286-286 Dígito da agência do beneficiário 3
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigitoBeneficiario3;

        /// <summary>
        /// 287-298 Conta corrente do beneficiário 3
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario3;

        /// <summary>
        /// 299-299 Dígito da conta do beneficiário 3
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigitoBeneficiario3;

        /// <summary>
        /// 300-314 Valor ou percentual do beneficiário 3
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOuPercentual3;

        /// <summary>
        /// 315-354 Nome do beneficiário 3
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario3;

        /// <summary>
        /// 355-385 Brancos
        /// </summary>
        [FieldFixedLength(31), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;

        /// <summary>
        /// 386-391 Parcela
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Parcela3;

        /// <summary>
        /// 392-394 Dias de floating
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Floating3;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
