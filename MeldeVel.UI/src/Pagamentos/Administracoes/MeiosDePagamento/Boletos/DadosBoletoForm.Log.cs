/*
 * Gives every DadosBoletoForm instance one shared log4net logger, declared in this partial part of
 * the form.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using log4net;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class DadosBoletoForm : Form, IControleDeMeioDePagamento
    {
        /// <summary>
        /// Uses the short type name, not the namespace-qualified one, so log4net configuration must
        /// refer to "DadosBoletoForm".
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DadosBoletoForm).Name);
    }
}
