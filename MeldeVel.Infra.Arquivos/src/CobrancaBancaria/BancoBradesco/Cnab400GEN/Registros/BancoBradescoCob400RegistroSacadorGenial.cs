using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Record type "7", holding the guarantor's address. Widths total 400: 1+45+8+20+2, then 290
    /// columns of filler, then the 34-column title key (3+5+7+1+12) shared with record "2", then
    /// the 6-column sequence.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400RegistroSacadorGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>Código do registro 7 - Registro Complementar</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "7";
        
        /// <summary>
        /// Endereço do sacado avalista por extenso
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoBeneficiario;

        /// <summary>
        /// CEP do sacado avalista XXXXXYYY
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// Cidade do sacado avalista por extenso
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        /// <summary>
        /// Estado do sacado avalista UF
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')]
        public string Estado;

        /// <summary>
        /// Filler, 290 columns, between the address fields and the title key. Widening any address
        /// field means narrowing this filler by the same amount.
        /// </summary>
        [FieldFixedLength(290)][FieldAlign(AlignMode.Left, ' ')]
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
