using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros
{
    /// <summary>
    /// Record F of the FEBRABAN 150-column automatic debit return: the result of one debit.
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob150SegmentoF
    {
        /// <summary>
        /// 001-001 F.01 Código do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoRegistro = "F";

        /// <summary>
        /// 002-026 F.02 Identificação do cliente na empresa
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteEmpresa;

        /// <summary>
        /// 027-030 F.03 Agência para débito
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebito;

        /// <summary>
        /// 031-044 F.04 Identificação do cliente no banco
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteBanco;

        /// <summary>
        /// 045-052 F.05 Data do vencimento ou do débito (AAAAMMDD)
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 053-067 F.06 Valor original ou debitado
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOriginalDebitado;

        /// <summary>
        /// 068-069 F.07 Código de retorno
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeRetorno;

        /// <summary>
        /// 070-129 F.08 Uso da empresa (o controle que a empresa enviou no registro E)
        /// </summary>
        [FieldFixedLength(60), FieldAlign(AlignMode.Left, ' ')]
        public string UsoDaEmpresa;

        /// <summary>
        /// 130-149 F.09 Reservado para o futuro
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Reservado;

        /// <summary>
        /// 150-150 F.10 Código do movimento
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoMovimento;
    }
}
