/*
 * Extension helpers that switch an online API process between real and simulated mode.
 * ConfigurarSimulacaoDeApi first clears any previous simulation. In real mode it then only checks
 * that no simulated returns were supplied. In simulated mode it checks that the machine allows
 * simulation, sets a fixed bearer token valid for one day, and builds the simulation from the
 * given returns or, when there are none, from a folder. ConfigurarSimulacaoDeEnvioDeApi runs that
 * same path with no returns and no folder, then replaces the result with a send-only simulation.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Comum
{
    public static class ExtensoesDeSimulacaoDeApi
    {
        private const int DiasDeValidadeDoTokenSimulado = 1;

        public const string MensagemDaConsultaSimulada =
            "Simulação de API: consulta processada com JSON de retorno simulado, sem comunicação com o banco. Alterações desta consulta vieram do retorno simulado.";

        public static List<string> SemRetornosSimulados()
        {
            return new List<string>();
        }

        public static bool EhSimulacao(this EnumTipoAmbienteProcessoApi tipoDeAmbiente)
        {
            return tipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao;
        }

        public static void ValidarSimulacaoDeApiHabilitada(this IInformacoesAmbiente informacoesAmbiente)
        {
            // A null environment object and a false result both reach the exception, so simulation
            // must be switched on explicitly.
            if (informacoesAmbiente?.SimulacaoDeApiHabilitada() == true)
                return;

            throw new SimulacaoDeApiException(
                "O ambiente de API [Simulação] não está habilitado nesta máquina. Altere o tipo de ambiente da API.");
        }

        public static bool ConfigurarSimulacaoDeApi(
            this IProcessoOnlineComSimulacao processoOnline,
            EnumTipoAmbienteProcessoApi tipoDeAmbiente,
            IInformacoesAmbiente informacoesAmbiente,
            List<string> retornosSimulados,
            string pastaDeSimulacao)
        {
            // Cleared first so that a simulation from an earlier call does not carry over when the
            // process switches to the real environment.
            processoOnline.Simulacao = null;

            if (!tipoDeAmbiente.EhSimulacao())
            {
                SimulacaoDeApi.ValidarRetornosSemSimulacao(retornosSimulados);
                return false;
            }

            informacoesAmbiente.ValidarSimulacaoDeApiHabilitada();
            processoOnline.Token = "Bearer SIMULACAO";
            processoOnline.ValidadeToken = System.DateTime.Now.AddDays(DiasDeValidadeDoTokenSimulado);
            processoOnline.Simulacao = CriarSimulacao(retornosSimulados, pastaDeSimulacao);
            return true;
        }

        public static bool ConfigurarSimulacaoDeEnvioDeApi(
            this IProcessoOnlineComSimulacao processoOnline,
            EnumTipoAmbienteProcessoApi tipoDeAmbiente,
            IInformacoesAmbiente informacoesAmbiente)
        {
            if (!processoOnline.ConfigurarSimulacaoDeApi(
                    tipoDeAmbiente,
                    informacoesAmbiente,
                    SemRetornosSimulados(),
                    null))
                return false;

            // Overwrites the simulation that the shared path built, but keeps the simulated token
            // and validity it set.
            processoOnline.Simulacao = SimulacaoDeApi.ParaEnvio();
            return true;
        }

        private static SimulacaoDeApi CriarSimulacao(List<string> retornosSimulados, string pastaDeSimulacao)
        {
            // A null or empty list falls back to the folder; a non-empty list is used even when a
            // folder is also given.
            if (retornosSimulados?.Any() == true)
                return new SimulacaoDeApi(retornosSimulados);

            return SimulacaoDeApi.DaPasta(pastaDeSimulacao);
        }
    }
}
