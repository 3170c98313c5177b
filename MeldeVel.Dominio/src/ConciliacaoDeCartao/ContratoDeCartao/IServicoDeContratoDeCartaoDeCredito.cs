using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Representa o serviço responsável pelo contrato de cartão
    /// </summary>
    public interface IServicoDeContratoDeCartaoDeCredito
    {
        /// <summary>
        /// Obtém todos os contratos de cartão
        /// </summary>
        /// <returns>A lista com os contratos</returns>
        List<ContratoDeCartaoDeCredito> ObterTodos();

        /// <summary>
        /// Obtém todos os contratos de cartão de um consolidador
        /// </summary>
        /// <param name="consolidadorCodigo">Código do Consolidador</param>
        /// <returns>A lista com os contratos</returns>
        List<ContratoDeCartaoDeCredito> ObterPorConsoliador(string consolidadorCodigo);

        /// <summary>
        /// Obtém todos os contratos de cartão de um consolidador e uma operadora
        /// </summary>
        /// <param name="consolidadorCodigo">Código do Consolidador</param>
        /// <param name="operadoraCodigo">Código da Operadora</param>
        /// <returns>A lista com os contratos</returns>
        List<ContratoDeCartaoDeCredito> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo);

        /// <summary>
        /// Obtém um contrato de cartão pelo código
        /// </summary>
        /// <param name="codigoDoContrato">Código do contrato</param>
        /// <returns>O contrato de cartão</returns>
        ContratoDeCartaoDeCredito ObterPor(int codigoDoContrato);

        /// <summary>
        /// Obtém uma lista de contratos de cartão pelos códigos
        /// </summary>
        /// <param name="codigosDosContratos">Códigos dos contratos</param>
        /// <param name="comLinhas"></param>
        /// <returns>A lista com os contratos</returns>
        List<ContratoDeCartaoDeCredito> ObterPor(int[] codigosDosContratos, Boolean comLinhas = false);

        /// <summary>
        /// Obtém todas as linhas de um contrato de cartão
        /// </summary>
        /// <param name="codigoDoContrato">Código do contrato cartão</param>
        /// <returns>O contrato de cartão preenchido com suas linhas</returns>
        ContratoDeCartaoDeCredito ObterPorComLinhas(int codigoDoContrato);

        /// <summary>
        /// Obtém todos os layouts de uma operadora de cartão
        /// </summary>
        /// <param name="codigoDaOperadora">Código da operadora de cartão</param>
        /// <returns>Uma lista de layouts da operadora</returns>
        List<ILayoutDeConciliacaoDeCartao> ObterLayoutsDaOperadora(String codigoDaOperadora);

        /// <summary>
        /// Faz a busca da conta contável conforme o tipo de lançamento, com filial preenchida faz a busca pela conta de ponto de venda
        /// </summary>
        /// <param name="contratoDeCartao"></param>
        /// <param name="tipoDeContaContabil">Tipo de Conta Contábil, se é demonstração da conta de ponto de venda ou da conta de central de cartão</param>
        /// <param name="pontoDeVendaCodigo">Ponto de venda de código</param>
        /// <param name="produto">Produto utilizado na transação</param>
        string ObterContaContabil(ContratoDeCartaoDeCredito contratoDeCartao,
                                                TipoDeContaContabilEnum tipoDeContaContabil, string produto,
                                                string pontoDeVendaCodigo = null,
                                                string banco = null,
                                                string conta = null);

        /// <summary>
        /// Inclui um contrato de cartão
        /// </summary>
        /// <param name="contratoDeCartao">Contrato de cartão</param>
        /// <returns>Chave primária gerada</returns>
        Int32 Incluir(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Atualiza um contrato de cartão
        /// </summary>
        /// <param name="contratoDeCartao">Contrato de cartão</param>
        void Atualizar(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Remove um contrato de cartão
        /// </summary>
        /// <param name="contratoDeCartao">Contrato de cartão</param>
        void Remover(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Returns the copy of the contract passed in.
        /// </summary>
        ContratoDeCartaoDeCredito Duplicar(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Busca a lista de todos os <see cref="ILayoutDeConciliacaoDeCartao"/> habilitados e válidos.
        /// Layouts por operadora para pesquisa no campo <see cref='ContratoDeCartao'/>.
        /// </summary>
        List<ILayoutDeConciliacaoDeCartao> ObterTodosLayouts();

        /// <summary>
        /// Busca se a configuração para geração de AR está habilitada
        /// </summary>
        /// <returns>
        /// Informa se a documentação automática está habilitada
        /// </returns>
        Boolean ValidaSeHabilitaGeracaoDeContasAReceber();

        /// <summary>
        /// Busca os produtos cadastrados em um contrato
        /// </summary>
        /// <param name="contratosCodigos"></param>

        List<ProdutoDoContrato> ObterProdutosPor(List<int> contratosCodigos);

        /// <summary>
        /// Busca se a configuração para geração de LCM está habilitada
        /// </summary>
        /// <returns>
        /// Informa se a geração automatica está habilitada
        /// </returns>
        Boolean ValidaSeHabilitaGeracaoLcms();

        /// <summary>
        /// Busca a lista de produtos disponíveis no layout 
        /// </summary>
        /// <remarks>
        /// Produtos dos com quais serão carregados para a camada <see cref="ProdutoDoContrato"/>
        /// pertinentes ao contrato.
        ///  - O layout tem: crédito, débito, multi, qualquer
        ///  - Camada negócio carrega: crédito e débito
        /// </remarks>
        void CarregarProdutosDoLayoutParaOContrato(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Chama a camada infra e busca quais contas podem ser usadas
        /// para cada tipo
        /// </summary>
        /// <param name="contratoDeCartao"></param>
        void CarregarTiposDeExtratoDoLayoutParaOContrato(ContratoDeCartaoDeCredito contratoDeCartao);

        /// <summary>
        /// Atualiza as configurações de todos os contratos de um consolidador
        /// </summary>
        /// <param name="consolidador">Consolidador a ser atualizado</param>
        void AtualizarConsolidador(ConsolidadorDeCartao consolidador);

        /// <summary>
        /// Replica as configurações do contrato para um ou mais contratos configurados
        /// </summary>
        /// <param name="contratoOrigem">Contrato de Origem de onde será replicado as configurações</param>
        /// <param name="contratosDestino">Contratos que receberão as configurações do contrato origem</param>
        /// <param name="consolidador">Consolidador a ser replicado</param>
        /// <param name="barraDeProgresso">Feedback para o usuário acompanhar o processo de replicagem</param>
        void ReplicarConfiguracoes(ConsolidadorDeCartao consolidador,
                                               ContratoDeCartaoDeCredito contratoOrigem,
                                               List<ContratoDeCartaoDeCredito> contratosDestino,
                                               Action<Int32, Int32, String> barraDeProgresso);

        /// <summary>
        /// Busca contratos que podem ser usados para definir as configurações escolhidas no contrato origem
        /// </summary>
        /// <param name="contratoOrigem">Contrato modelo usado para copiar configurações</param>
        /// <param name="consolidador">Consolidador do contrato origem</param>
        /// <param name="operadora">Operadora do contrato origem</param>

        List<ContratoDeCartaoDeCredito> ObterContratosParaReplicarConfiguracao(ContratoDeCartaoDeCredito contratoOrigem,
                              ConsolidadorDeCartao consolidador, OperadoraDeCartao operadora);

        /// <summary>
        /// Obtem os consolidadores pelos códigos
        /// </summary>
        /// <param name="consolidadoCodigos"></param>
        /// <param name="comLinhas">Indica se carrega as linhas do consolidador</param>
        /// <returns>Uma lista de consolidadores</returns>
        List<ConsolidadorDeCartao> ObterConsolidadoresPor(List<string> consolidadoCodigos, Boolean comLinhas = false);
    }
}
