using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros
{
    /// <summary>
    /// Record B of the FEBRABAN 150-column automatic debit file: a customer's opt-in or opt-out, sent
    /// by the bank.
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob150SegmentoB
    {
        /// <summary>
        /// 001-001 B.01 Código do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoRegistro = "B";

        /// <summary>
        /// 002-026 B.02 Identificação do cliente na empresa
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteEmpresa;

        /// <summary>
        /// 027-030 B.03 Agência para débito
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebito;

        /// <summary>
        /// 031-044 B.04 Identificação do cliente no banco
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteBanco;

        /// <summary>
        /// 045-052 B.05 Data da opção ou exclusão (AAAAMMDD)
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataOpcao;

        /// <summary>
        /// 053-149 B.06 Reservado para o futuro
        /// </summary>
        [FieldFixedLength(97), FieldAlign(AlignMode.Left, ' ')]
        public string Reservado;

        /// <summary>
        /// 150-150 B.07 Código do movimento (1 exclusão, 2 inclusão)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoMovimento;
    }
}
