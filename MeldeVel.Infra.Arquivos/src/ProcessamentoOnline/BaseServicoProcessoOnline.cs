/*
 * Base class for online bank API services. Subclasses supply the web service call, the
 * communication test and the credentialing step, and two properties fall back to those calls when
 * no stored response exists. ConfigurarSimulacao ties the environment type of ProcessoOnline to
 * the communicator. In Simulacao it checks the machine lock and installs a SimulacaoDeApi on a
 * communicator that supports it; otherwise it clears any simulation left on that communicator.
 */
using System;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public abstract class BaseServicoProcessoOnline
    {
        private object _respostaDoWebService;
        private object _respostaComunicacao;

        protected internal abstract object ProcessarNoWebService();
        protected abstract object TestarComunicacaoComunicacao();
        protected internal abstract object Credenciamento();

        protected object RespostaDoWebService
        {
            get
            {
                // While the field is null, every read calls ProcessarNoWebService again, and the
                // result of that call is not stored.
                return _respostaDoWebService ?? ProcessarNoWebService();
            }
            set
            {
                // Assigning null does not clear the stored response. Instead it runs
                // ProcessarNoWebService and stores that result.
                _respostaDoWebService = value ?? ProcessarNoWebService();
            }
        }

        protected object RespostaDaComunicacaoDoWebService
        {
            get
            {
                // Same pattern as RespostaDoWebService: a read while the field is null reruns the
                // test, and writing null stores a fresh test result.
                return _respostaComunicacao ?? TestarComunicacaoComunicacao();
            }
            set
            {
                _respostaComunicacao = value ?? TestarComunicacaoComunicacao();
            }
        }

        public IProcessoOnline ProcessoOnline { get; set; }
        public IProcessoOnlineApi ProcessoOnlineApi { get; set; }
        protected IProcessoOnlineComunicador ProcessoOnlineComunicador { get; set; }

        /// <summary>
        /// Configura a simulação do Web Service. Não realiza consultas no banco: as respostas
        /// simuladas são repassadas ao comunicador quando o tipo de ambiente está em "Simulação".
        /// </summary>
        public void ConfigurarSimulacao(SimulacaoDeApi simulacao)
        {
            ConfigurarSimulacao(simulacao, TravaDeSimulacaoDeApi.ValidarHabilitada);
        }

        /// <summary>
        /// Configura a simulação validando a trava <paramref name="validarTravaDeSimulacao"/>
        /// quando o tipo de ambiente está em "Simulação".
        /// </summary>
        public void ConfigurarSimulacao(SimulacaoDeApi simulacao, Action validarTravaDeSimulacao)
        {
            // A null ProcessoOnline counts as not being in simulation.
            bool estaEmSimulacao = ProcessoOnline?.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao;

            var comunicadorComSimulacao = ProcessoOnlineComunicador as IComunicadorComSimulacao;

            // The lock is checked before simulation support, so a machine without the enabling
            // code fails with the lock's message even for APIs that lack simulation.
            if (estaEmSimulacao)
                validarTravaDeSimulacao();

            if (estaEmSimulacao && comunicadorComSimulacao == null)
                throw new SimulacaoDeApiException($"Simulação ainda não suportada para esta API [{ProcessoOnline.CodigoApi}].");

            // Outside simulation, a communicator without simulation support needs nothing done.
            if (comunicadorComSimulacao == null)
                return;

            if (!estaEmSimulacao)
            {
                // Clears a simulation left from an earlier configuration, so that calls outside
                // Simulacao are not answered by it.
                comunicadorComSimulacao.Simulacao = null;
                return;
            }

            // A null argument still turns simulation on, using an empty SimulacaoDeApi. Having no
            // replies and no folder, it answers every call with "{}".
            comunicadorComSimulacao.Simulacao = simulacao ?? new SimulacaoDeApi();
        }
    }
}
