/*
 * Declares the VAN API integration service. It reads integration history and sends files for bank
 * or payment contracts. It processes returns, either for chosen origins or automatically, saves
 * files, makes files available for download again and fetches backups. Most operations take an
 * optional progress callback of two ints and a message. ChamadoPeloServico is settable state on
 * the instance.
 */
namespace MeldeVel.Dominio.IntegracaosVanOnline;

using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.Contratos;

public interface IServicoIntegracaoVanApi
{
    bool ChamadoPeloServico { get; set; }

    HistoricoIntegracaoVanApi ObterPor(int id, bool comArquivo = false);

    List<HistoricoIntegracaoVanApi> ObterPor(FiltroHistoricoIntegracaoVanApi filtro);

    void ProcessarEnvio(List<HistoricoIntegracaoVanApi> historicoIntegracaoVanApis, Action<int, int, string>? barraDeProgresso = null);

    /// <summary>
    /// Returns a bool and a string as a tuple. vanOnlineApi, historicoIntegracaoVanApi and the
    /// progress callback are optional and default to null.
    /// </summary>
    Tuple<bool, string> ProcessarEnvio(ContratoBancario contrato, List<Arquivo> arquivos, VanOnlineApi vanOnlineApi = null, HistoricoIntegracaoVanApi historicoIntegracaoVanApi = null, Action<int, int, string>? barraDeProgresso = null);

    /// <summary>
    /// Has the same shape as the overload above, but takes a payment contract instead.
    /// </summary>
    Tuple<bool, string> ProcessarEnvio(ContratoBancarioDePagamento contrato, List<Arquivo> arquivos, VanOnlineApi vanOnlineApi = null, HistoricoIntegracaoVanApi historicoIntegracaoVanApi = null, Action<int, int, string>? barraDeProgresso = null);

    void ProcessarRetorno(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, Action<int, int, string>? barraDeProgresso = null);

    void SalvarArquivos(List<HistoricoIntegracaoVanApi> historicosSelecionados, Action<int, int, string>? barraDeProgresso = null);

    /// <summary>
    /// Takes a log callback of a message and an object instead of a progress callback.
    /// </summary>
    void ProcessarRetornoAutomatico(Action<string, object> logsServico);

    void ProcessarRedisponibilizarArquivoParaDownload(VanOnlineApi vanOnlineApi, List<string> nomesDosArquivos, Action<int, int, string>? barraDeProgresso = null);

    void ProcessarBaixaDeBackup(List<OrigemDeIntegracaoVanApi> origensIntegracaoVan, VanOnlineApi vanOnlineApi, List<string> nomesDosArquivos, Action<int, int, string>? barraDeProgresso = null);

    void PreencherContratosDdaParaProcessamentoVan(List<OrigemDeIntegracaoVanApi> origemDeIntegracaoVanApi);
}
