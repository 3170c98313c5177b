using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Record type "2", carrying messages and extra discounts. Widths total 400: 1 + 4×80 +
    /// (6+13)×2 + 7 + 3+5+7+1+12 + 6. The tail (Carteira through NossoNumero) has the same widths
    /// and order as in record type "7", so both records carry the title key in the same columns.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400RegistroMensagemGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>IDENTIFICAÇÃO DO REGISTRO</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoRegistro = "2";

        /// <summary>Mensagem 1 a pagamento</summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        /// <summary>Mensagem 2 a pagamento</summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>Mensagem 3 a pagamento</summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem3;

        /// <summary>Mensagem 4 a pagamento</summary>
        [FieldFixedLength(80)][FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem4;

        /// <summary>segundo desconto válido até DDMMAA com valor até 13 Nnúmeros com 2 casas decimais</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto2;

        /// <summary>
        /// Discount amount for the second date, written into 13 right-aligned, zero-padded columns
        /// through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto2;

        /// <summary>terceiro desconto válido até DDMMAA com valor até 13 Nnúmeros com 2 casas decimais</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto3;

        /// <summary>
        /// Same 13-column amount format as ValorDesconto2.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto3;

        /// <summary>
        /// Filler, 7 columns, before the title key that starts the record tail.
        /// </summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
        
        /// <summary>Carteira de cobrança</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        /// <summary>Agência do beneficiário avalista (sem o DV)</summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>Conta de cobrança (código do cliente) ( sem o DV)</summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        /// <summary>Digito Conta corrente</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')]
        public string DigitoConta;

        /// <summary>Nosso número (sem o DV)
        /// Para os bancos que utilizam leiaute próprio, incluir seguindo o leiaute do FEBRABAN para preenchimento da posição específica (de acordo com o modelo de emissão e na ausência de informação será entendido que é o nosso número do título). Abaixo a descrição conforme leiaute FEBRABAN:
        /// - Bloqueto Pré-Impresso pelo Banco (Modelo 1): Nosso número (sem o DV).
        /// - Bloqueto Emitido pela Empresa via utilização de GRCBLO-SIGCB de forma on-line e on-time com Registro previamente efetuado no banco (Modelo 2): 0 + 000 (zeros) + 8 posições livres para uso do beneficiário. O Banco irá entender que uma vez atendida estas condições (inclusive registro previamente efetuado), a geração do nosso número é de responsabilidade do cliente, devendo ser informado nas posições 118 a 128 deste registro
        /// - Bloqueto emitido pela Empresa via utilização de GRCBLO-SIGCB de forma on-line e in-time sem registro no banco (Modelo 3): 99 + CEI com 10 posições + 8 posições livres para uso do beneficiário
        /// - Outros meios: Consulte seu banco</summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>Sequencial de registro</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion ===========================================================================
    }
}
