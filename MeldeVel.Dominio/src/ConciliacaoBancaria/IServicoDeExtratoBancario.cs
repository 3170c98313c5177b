using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria
{
    /// <summary>
    /// Representa o serviço de extrato bancário
    /// com métodos que atentem mais de uma necessidade
    /// </summary>
    public interface IServicoDeExtratoBancario
    {
        /// <summary>
        /// Busca todos os bancos que já possuem layouts
        /// </summary>
        List<Banco> ObterBancosComLayouties();

        /// <summary>
        /// Busca os layouties
        /// </summary>
        Dictionary<string, string> ObterLayouties();

        /// <summary>
        /// Retorna todos os layouties para o banco fornecido
        /// </summary>
        /// <param name="banco"></param>
        Dictionary<string, string> ObterLayouties(string banco);

        /// <summary>
        /// Retorna todos os Layouts possíveis
        /// </summary>
        /// <returns>Lista</returns>
        List<ILayoutDeExtrato> ObterLayoutsDoBanco(string banco);

        /// <summary>
        /// Retorna  Layouts escolhido
        /// </summary>
        /// <returns>Lista</returns>
        ILayoutDeExtrato ObterLayoutDoBanco(string banco, string codigoDoLayout);

        /// <summary>
        /// Retorna todas as dispositivos de categoria possíveis
        /// </summary>
        List<ExtratoConfiguracaoCategoria> ObterCategoriasDoLayout(string banco, string layout);

        /// <summary>
        /// Testa Comunicação com o Online Api
        /// </summary>
        /// <param name="extratoBancario"></param>
        /// <exception cref="System.Exception"></exception>
        /// <returns>Cpf do cliente autenticado</returns>
        string TestarComunicacaoOnlineApi(ExtratoConfiguracao extratoBancario);

        /// <summary>
        /// Tenta autenticar no aplicativo da API online
        /// </summary>
        /// <remarks>Locais onde será utilizado:
        /// - Databse / Configurações Iniciais / Bancos / Edição de Bancos</remarks>
        /// <param name="extratoBancario">Informações Pertinentes a Autenticação</param>
        /// <returns>Uri com código de acesso</returns>
        string CredenciarOnlineApi(ExtratoConfiguracao extratoBancario);
    }
}
