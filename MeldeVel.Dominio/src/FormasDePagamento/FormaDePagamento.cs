using LinqToDB.Mapping;
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.FormasDePagamento
{
    /// <summary>
    /// A SAP payment method: Type is "I" for incoming and "O" for outgoing payments, BankTransf is
    /// "Y" for bank transfers; the others are slips.
    /// </summary>
    [Table(Name = "OPYM")]
    public class FormaDePagamento
    {
        [Column("PayMethCod", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("Descript")]
        public string Descricao { get; set; }

        [Column("Type")]
        public string CodigoDoTipoDePagamento { get; set; }

        [Column("BankTransf")]
        public string CodigoDoMeioDeDePagamento { get; set; }

        [Column("Active")]
        public string Ativo { get; set; }

        /// <summary>
        /// User field of the payment method: Sim when a slip for it needs the partner's collection
        /// authorization (Parceiro.AutorizacaoDeCobraca), stored as the SimNaoEnum value like the partner's.
        /// </summary>
        [Column("U_VerificarAutorizacaoCobranca")]
        public int VerificarAutorizacaoDeCobranca { get; set; }

        [NotColumn]
        public SimNaoEnum VerificarAutorizacaoDeCobrancaEnum
        {
            get => (SimNaoEnum)VerificarAutorizacaoDeCobranca;
            set => VerificarAutorizacaoDeCobranca = (int)value;
        }

        [NotColumn]
        public TiposDaFormaDePagamento TipoDePagamento
        {
            get => CodigoDoTipoDePagamento == "I" ? TiposDaFormaDePagamento.Recebimento
                : CodigoDoTipoDePagamento == "O" ? TiposDaFormaDePagamento.Pagamento : TiposDaFormaDePagamento.Nenhum;
            set => CodigoDoTipoDePagamento = value == TiposDaFormaDePagamento.Recebimento ? "I"
                : value == TiposDaFormaDePagamento.Pagamento ? "O" : null;
        }

        [NotColumn]
        public MeiosDaFormaDePagamento MeioDePagamento
        {
            get => CodigoDoMeioDeDePagamento == "Y" ? MeiosDaFormaDePagamento.Transferencia : MeiosDaFormaDePagamento.Boleto;
            set => CodigoDoMeioDeDePagamento = value == MeiosDaFormaDePagamento.Transferencia ? "Y"
                : value == MeiosDaFormaDePagamento.Nenhum ? null : "N";
        }

        [NotColumn]
        public SimNaoEnum AtivoEnum
        {
            get => Ativo == "Y" ? SimNaoEnum.Sim : Ativo == "N" ? SimNaoEnum.Nao : SimNaoEnum.NaoDefinida;
            set => Ativo = value == SimNaoEnum.Sim ? "Y" : value == SimNaoEnum.Nao ? "N" : null;
        }
    }
}
