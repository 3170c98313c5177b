using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Record type "3", the credit split for one title. After 43 columns of title data
    /// (1+16+12+1+1+12) come three identical beneficiary blocks of 117 columns each
    /// (3+5+1+12+1+15+40+31+6+3), then the 6-column sequence. That gives 43 + 3×117 + 6 = 400.
    /// Changing one block's width means changing all three, or the later blocks shift out of place.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400RateioCreditoGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>Código do registro </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "3";

        /// <summary>Identificação da empresa no Banco</summary>
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoEmpresa;

        /// <summary>Nosso Número definido no título específico para que possa encontrar o título correto no Banco.</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTitulo;

        /// <summary>Código do Rateio:
        ///  - 1 = Inclui os beneficiários desse título e exclui outros que tenha
        ///  - 2 = Inclui os beneficiários e mantém os beneficiários já cadastrados. Caso exista um beneficiário na relação de rateio nos 3 registros 3 da solicitação que já esteja cadastrado, prevalecerá o que está sendo solicitado agora (porcentagens, dias, etc).
        ///  - 3 = Cancela os rateios já cadastrados. Só será necessário enviar o nosso número e rateios.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRateio;

        /// <summary>Tipo de Valor do Rateio:
        ///  - 1 = Valor decimal. O campo Percentual será o valor a ser creditado para esse beneficiário
        ///  - 2 = Valor percentual com duas casas decimais. O campo Percentual será a porcentagem a ser creditado para esse beneficiário.
        ///  - O campo deverá ser igual em todos os beneficiários do mesmo nosso número.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string TipoValor;

        /// <summary>
        /// Filler, 12 columns, between the title data and the first beneficiary block.
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>Código do Banco do 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario1;

        /// <summary>Agência do 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario1;

        /// <summary>Dígito da 1ª Agência do Beneficiário</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigAgenciaBeneficiario1;

        /// <summary>Conta do 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario1;

        /// <summary>Dígito da 1ª conta do Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigContaBeneficiario1;

        /// <summary>Percentual a ser creditado para o 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorOuPercentualRateioBeneficiario1;

        /// <summary>Nome do 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario1;

        /// <summary>
        /// Filler, 31 columns, inside beneficiary block 1, between the name and the installment.
        /// </summary>
        [FieldFixedLength(31)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>Parcela a ser creditada para o 1º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')]
        public string ParcelaBeneficiario1;

        /// <summary>Número de dias úteis para que o 1º Beneficiário receba o crédito. 000 para receber na própria carteira. O maior número de dias permitido é gerar o crédito no último dia do vencimento do título</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string DiasParaCreditoBeneficiario1;

        /// <summary>Código do Banco do 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario2;

        /// <summary>Agência do 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario2;

        /// <summary>Dígito da 2ª Agência do Beneficiário</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigAgenciaBeneficiario2;

        /// <summary>Conta do 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario2;

        /// <summary>Dígito da 2ª Conta do Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigContaBeneficiario2;

        /// <summary>Percentual a ser creditado para o 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorOuPercentualRateioBeneficiario2;

        /// <summary>Nome do 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario2;

        /// <summary>
        /// Filler, 31 columns, inside beneficiary block 2. Its width must stay equal to Brancos1
        /// and Brancos3 so the three blocks line up.
        /// </summary>
        [FieldFixedLength(31)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>Parcela a ser creditada para o 2º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')]
        public string ParcelaBeneficiario2;

        /// <summary>Número de dias úteis para que o 2º Beneficiário receba o crédito. 000 para receber na própria carteira. O maior número de dias permitido é gerar o crédito no último dia do vencimento do título</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string DiasParaCreditoBeneficiario2;

        /// <summary>Código do Banco do 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string BancoBeneficiario3;

        /// <summary>Agência do 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string AgenciaBeneficiario3;

        /// <summary>Dígito da 3ª Agência do Beneficiário</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigAgenciaBeneficiario3;

        /// <summary>Conta do 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string ContaBeneficiario3;

        /// <summary>Dígito da 3ª conta do Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigContaBeneficiario3;

        /// <summary>Percentual a ser creditado para o 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorOuPercentualRateioBeneficiario3;

        /// <summary>Nome do 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario3;

        /// <summary>
        /// Filler, 31 columns, inside beneficiary block 3.
        /// </summary>
        [FieldFixedLength(31)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        /// <summary>Parcela a ser creditada para o 3º Beneficiário do Rateio de Crédito</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')]
        public string ParcelaBeneficiario3;

        /// <summary>Número de dias úteis para que o 3º Beneficiário receba o crédito. 000 para receber na própria carteira. O maior número de dias permitido é gerar o crédito no último dia do vencimento do título</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string DiasParaCreditoBeneficiario3;
        
        /// <summary>Código sequencial do registro</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion ===========================================================================
    }
}
