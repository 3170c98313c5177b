using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// Serviço com métodos para tratar as recorrências no cadastro 
    /// Configurações para Extratos
    /// </summary>
    public interface IServicoDeExtratoConfiguracao
    {

        #region Configuração do Extrato

        /// <summary>
        /// Looks a configuration up by id; preencherCombos also fills the data used by the combo
        /// boxes.
        /// </summary>
        ExtratoConfiguracao ObterPor(int id, bool preencherCombos = false);

        /// <summary>
        /// Looks a configuration up by bank code, with the same combo option as the id overload.
        /// </summary>
        ExtratoConfiguracao ObterPor(string banco, bool preencherCombos = false);

        /// <summary>
        /// Every flag defaults to false and bancoCodigo to null, so a call with no arguments gets
        /// all configurations without combo data.
        /// </summary>
        List<ExtratoConfiguracao> ObterTodos(bool configurados = false, bool semCategorias = false, bool preencherCombos = false,  string bancoCodigo =null);

        #endregion

        #region Categorias para o extrato

        /// <summary>
        /// Busca na camada infra as categorias do layout.
        /// Apenas preenche o model ExtratoCateogiraData
        /// </summary>
        /// <returns>A lista de categorias</returns>
        List<ExtratoConfiguracaoCategoria> ObterCategoriasPor(int[] configuracoesId);

        #endregion

        #region Métodos úteis

        /// <summary>
        /// Saves the whole list in one call.
        /// </summary>
        void Salvar(List<ExtratoConfiguracao> extratoConfiguracoes);

        /// <summary>
        /// Takes a list, while the repository Remover takes an array.
        /// </summary>
        void Remover(List<ExtratoConfiguracao> extratoConfiguracoes);

        /// <summary>
        /// Preenche as categorias do extratoConfiguracao com os dados do layout
        /// </summary>
        /// <param name="configuracaoDeExtratoCorrente"></param>
        void PreencherCategoriasComAsCategoriasDoLayout(ExtratoConfiguracao configuracaoDeExtratoCorrente);

        /// <summary>
        /// Updates only the online API data of the given configuration.
        /// </summary>
        void AtualizarDadosApi(ExtratoConfiguracao extrato);

        /// <summary>
        /// Returns the configurations whose ids are in the list.
        /// </summary>
        List<ExtratoConfiguracao> ObterTodasPorIds(List<int> ids);
        /// <summary>
        /// Returns the configurations integrated with the VAN API.
        /// </summary>
        List<ExtratoConfiguracao> ObterIntegradasAVanApi();

        #endregion
    }
}
