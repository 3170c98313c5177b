/*
 * Declares the service for VAN online API configurations. It covers lookup, save and remove, a
 * communication test that returns a string, and token refresh. It also has helpers that build and
 * validate file-name templates for a VAN from bank, branch and account values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Vans
{
    public interface IServicoVanOnlineApi
    {
        VanOnlineApi ObterPor(int id);
        List<VanOnlineApi> ObterPor(List<int> ids);
        List<VanOnlineApi> ObterTodas();
        void Salvar(VanOnlineApi vanOnlineApi);
        void Remover(VanOnlineApi vanOnlineApi);
        string TesteDeComunicacao(VanOnlineApi vanOnlineApi);
        void AtualizarToken(VanOnlineApi vanOnlineApi);
        List<VanOnlineApi> ObterVansConfiguradas();
        /// <summary>
        /// Agencia and conta default to null, so callers may pass only the VAN code and the bank
        /// code.
        /// </summary>
        List<string> ObterNomeDoArquivoVan(int codigoDaVan, string codigoDoBanco, string agencia = null, string conta = null);
        List<string> ObterTemplatesDoNomeDoArquivoVan(int codigoDaVan);
        string AplicarVariaveisBancarias(string template, string banco, string agencia, string conta);
        void ValidarTemplateDoNomeDoArquivoVan(string template);
        string ObterSugestaoDeNomeParaRemessaVan(string formatoArquivo);
        string ValidarNomeArquivoRemessaComNomeArquivoVan(string nomeSugestaoVan, string nomeArquivoDeRemessa);
    }
}
