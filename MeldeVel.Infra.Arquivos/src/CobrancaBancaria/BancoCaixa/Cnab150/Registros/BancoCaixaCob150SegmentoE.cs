using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros
{
    /// <summary>
    /// Record E of the FEBRABAN 150-column automatic debit file: a debit the company asks the bank to
    /// make.
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob150SegmentoE
    {
        /// <summary>
        /// 001-001 E.01 Código do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoRegistro = "E";

        /// <summary>
        /// 002-026 E.02 Identificação do cliente na empresa
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteEmpresa;

        /// <summary>
        /// 027-030 E.03 Agência para débito
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDebito;

        /// <summary>
        /// 031-044 E.04 Identificação do cliente no banco
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoClienteBanco;

        /// <summary>
        /// 045-052 E.05 Data do vencimento (AAAAMMDD)
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 053-067 E.06 Valor do débito
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoDebito;

        /// <summary>
        /// 068-069 E.07 Código da moeda (03 real)
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaMoeda = "03";

        /// <summary>
        /// 070-129 E.08 Uso da empresa
        /// </summary>
        [FieldFixedLength(60), FieldAlign(AlignMode.Left, ' ')]
        public string UsoDaEmpresa;

        /// <summary>
        /// 130-149 E.09 Reservado para o futuro
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Reservado;

        /// <summary>
        /// 150-150 E.10 Código do movimento (0 débito normal, 1 cancelamento)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoMovimento;
    }
}
