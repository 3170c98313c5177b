/*
 * Links a bank's return occurrence code, for a layout, to a payment status and a boleto situation.
 * Status and Situacao cast to and from the numeric CodigoDoStatus and SituacaoDoBoleto, so each
 * enum and its number always agree.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public class OcorrenciaDeRetorno
    {
        public string CodigoDoBanco { get; set; }

        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public short CodigoDoStatus { get; set; }

        public int SituacaoDoBoleto { get; set; }

        public string Layout { get; set; }

        public StatusDoPagamentoEnum Status { get { return (StatusDoPagamentoEnum)CodigoDoStatus; } set { CodigoDoStatus = (short)value; } }

        public BoletoSituacao Situacao { get { return (BoletoSituacao)SituacaoDoBoleto; } set { SituacaoDoBoleto = (int)value; } }
    }
}
