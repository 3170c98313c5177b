using DevExpress.Utils;
using LicenseControlLib;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using Nampula.DI;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        /// <summary>
        /// The logger is looked up by this fixed name, not by type, so log4net settings keyed on it
        /// stop applying if the string changes.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DadosDaTransferenciaForm");

        /// <summary>
        /// Records the inclusion of the payment in SAP among its occurrences, with the connected
        /// user and the local time, as the administration screen does for its own payments.
        /// </summary>
        private void VinculaOcorrenciaDeInclusaoDePagamento(MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto previsao)
        {
            previsao.ListaDeOcorrenciasDoPagamento.Add(new MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias.OcorrenciasDoPagamento
            {
                Ocorrencia = "Inclusão de Pagamento no SAP",
                ChaveBoleto = previsao.BoeKey,
                UsuarioProcesso = _usuarioConectado.UserName,
                Origem = (int)MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias.EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento,
                DataProcesso = System.DateTime.Now
            });
        }
    }
}
