using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    /// <summary>
    /// Representa o serviço responsavel por processar o extrato
    /// </summary>
    public interface IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// A camada negócio chama um método da camada controller informando
        /// que a chamada partiu daqui evitando log desnessessários
        /// </summary>
        /// <remarks>Este atributo é usado pela camada negócio</remarks>
        Boolean ChamdoPeloServico { get; set; }

        /// <summary>
        /// Retorna o processamento atravez do código
        /// </summary>
        /// <param name="id">Identificador do processamento</param>
        /// <returns><see cref="ExtratoProcessamento"/></returns>
        ExtratoProcessamento ObterPor(int id);

        /// <summary>
        /// Retorna todos os processamento que atedem aos critérios
        /// informados no filtro
        /// </summary>
        /// <param name="filtro">filtros aplicáveis ao processamento</param>
        List<ExtratoProcessamento> ObterPor(FiltraExtratoProcessamento filtro);

        /// <summary>
        /// Retorna todos os processamento que atedem aos critérios
        /// informados nos filtros
        /// </summary>
        /// <param name="filtros">filtros aplicáveis ao processamento</param>
        List<ExtratoProcessamento> ObterPor(params IFiltraExtratoProcessamento[] filtros);

        /// <summary>
        /// Lista de processamento do extrato por <see cref="ExtratoProcessamento.Codigo"/>
        /// </summary>
        /// <param name="processamentoIds">Identificador do <see cref="ExtratoProcessamento"/></param>
        /// <param name="preencherCombo">Caso <b>true</b> preenche os campos de combo.
        /// - Alerta: Não usar junto com processameno de baixa, nesse caso o combo fica pesado </param>
        /// <returns>Lista de <see cref="ExtratoProcessamentoLinha"/></returns>
        List<ExtratoProcessamentoLinha> ObterLinhasPor(int[] processamentoIds, bool preencherCombo = false);

        /// <summary>
        /// Responsável pela chamada do processo de importação do arquivo de extrato bancário
        /// </summary>
        /// <param name="extratoConfiguracao">Contém informações do extrato como qual o layout de importação a ser usada</param>
        /// <param name="fileName">Caminho do arquivo que será importado</param>
        /// <param name="origemDeImportacaoDeExtratoApi">Origem do processo para distinguir o extrato, salvando o layout de Api e o Json de origem</param>
        /// <param name="barraDeProgresso">Feedback para o usuario acompanhar o processo de importação</param>
        void Importar(ExtratoConfiguracao extratoConfiguracao = null, string fileName = null, List<OrigemDeImportacaoDeExtratoApi> origemDeImportacaoDeExtratoApi = null, Action<Int32, Int32, String> barraDeProgresso = null);

        /// <summary>
        /// Responsável pela chamada do processo de importação do arquivo de extrato bancário
        /// Esse método importa um arquivo vindo via API, e tem como segundo parâmetro o retorno na API.
        /// Usado para simular caso tenha o retorno correto da API, com o intuito de não ter que esperar por um novo processamento que pode ser demorado
        /// </summary>
        /// <param name="origemDeImportacaoDeExtratoApi">Origem do processo para distinguir o extrato, salvando o layout de Api e o Json de origem</param>
        /// <param name="retornosSimulados">Retorno da Api já salvo para ser usado na importação, o retorno Api tem que vir na mesma ordem que a lista de origem</param>
        /// <param name="barraDeProgresso">Feedback para o usuario acompanhar o processo de importação</param>
        void ImportarComRetornoSimulado(List<OrigemDeImportacaoDeExtratoApi> origemDeImportacaoDeExtratoApi, List<string> retornosSimulados, Action<int, int, string> barraDeProgresso = null);

        /// <summary>
        /// Será chamado em cada layout que possuir recorrência
        /// </summary>
        /// <param name="barraProgresso"></param>
        void ImportacaoAutomatica(ExtratoConfiguracao extratoConfiguracao, Action<string, System.Object> logDeErroServico = null, Action<Int32, Int32, String> barraProgresso = null);

        /// <summary>
        /// Same as ImportacaoAutomatica but through the API, with no progress callback.
        /// </summary>
        void ImportacaoAutomaticaPorApi(ExtratoConfiguracao extratoConfiguracao, Action<string, System.Object> logDeErroServico = null);

        /// <summary>
        /// Remove os <see cref="ExtratoProcessamento">ExtratoProcessamentos</see> informados
        /// </summary>
        /// <param name="extratoProcessamentos">Lista de <see cref="ExtratoProcessamento"/>"/></param>
        /// <param name="barraProgresso">Feedback para o usuario aguardar na tela</param>
        void Remover(List<ExtratoProcessamento> extratoProcessamentos, Action<Int32, Int32, String> barraProgresso);


        /// <summary>
        /// Progress and error-log callbacks are optional; null means no feedback.
        /// </summary>
        void Processar(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null, Action<string, System.Object> logDeErroServico = null);


        /// <summary>
        /// Verifica se o extrato está em processamento e atribui o status Abertos
        /// </summary>
        /// <param name="extratoProcessamentos"></param>
        void Cancelar(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null);


        /// <summary>
        /// Responsável pela chamada do processo de reconciliação do arquivo de extrato bancário
        /// </summary>
        /// <param name="extratoProcessamentos">Contém informações do extrato processado que está sendo utilizado para criar pré-lançamento ou lançamento</param>
        /// <param name="barraProgresso">Feedback para o usuario acompanhar o processo de pré-lançamento ou lançamento</param>
        void Reconciliar(List<ExtratoProcessamento> extratoProcessamentos, Action<Int32, Int32, String> barraProgresso = null, Action<string, System.Object> logDeErroServico = null);

        /// <summary>
        /// Verifica se há pre-lançamentos criado pelo extrato afim de desfazer
        /// </summary>
        /// <param name="extratoProcessamentos"></param>
        /// <param name="mensagem"></param>
        Boolean ExistemPreLancamentoParaDesfazer(List<ExtratoProcessamento> extratoProcessamentos, out string mensagem);

        /// <summary>
        /// Dependendo dos status selecionados,
        /// Faz o roolback das operações
        /// - Processado - Exclui pré-lançamentos criado pelo extrato mas efetiva caso o status seja efetivado
        /// </summary>
        /// <param name="extratoProcessamentos">Se a lista estiver vazia faz por todas os registros</param>
        void DesfazerReconciliacao(List<ExtratoProcessamento> extratoProcessamentos, Action<Int32, Int32, String> barraProgresso = null);

        /// <summary>
        /// Atualiza todos os dados para o status e codigo sap associado
        /// </summary>
        /// <param name="processamentoLinhas"></param>
        void Salvar(List<ExtratoProcessamentoLinha> processamentoLinhas);

        /// <summary>
        /// Despite its name, the status written is the one passed in.
        /// </summary>
        void AtualizarStatusExtratoComoErroNoProcessamento(List<ExtratoProcessamento> retornos,
                ExtratoProcessamentoStatusEnum status);

        /// <summary>
        /// Atualiza os status das reconciliações de acordo com o status dos extratos de origem
        /// </summary>
        /// <param name="extratoProcessamentos"></param>
        void AtualizarReconciliacoes(List<ExtratoProcessamento> extratoProcessamentos, Action<Int32, Int32, String> barraProgresso = null);

        /// <summary>
        /// Releases the selected processing runs; the progress callback is optional.
        /// </summary>
        void DesbloquearProcessamento(List<ExtratoProcessamento> extratoProcessamentoSelecionados, Action<int, int, string> barraProgresso = null);

    }
}
