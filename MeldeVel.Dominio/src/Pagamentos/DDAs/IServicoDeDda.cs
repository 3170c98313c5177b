/*
 * Defines the DDA service. It imports from a file, from API origins or automatically per contract,
 * links payments to DDAs, cancels and undoes links, and queries and updates records. It also has
 * API connectivity and enrolment calls, and ChamadoPeloServico is settable state held on the
 * service instance.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public interface IServicoDeDda
    {
        /// <summary>
        /// All ImportarDda parameters are optional and default to null, and barraDeProgresso
        /// receives two ints and a message. The automatic import takes an optional error logger
        /// instead.
        /// </summary>
        void ImportarDda(ContratoBancarioDePagamento contrato = null, string fileName = null, List<OrigemDeImportacaoDeDdaApi> origemDeImportacaoDeExtratoApi = null, Action<int, int, string> barraDeProgresso = null);
        void ImportarDdaAutomatico(List<ContratoBancarioDePagamento> listaDeContratos = null, Action<string, object> logDeErro = null);
        List<Dda> VinculaPagamentoNoDda(List<Dda> listaDeDdas, Action<int> acaoProgresso = null);
        void CancelarDda(List<Dda> listaDeDda);
        void ValidacaoDasParcelasSelecionadas(Dda ddaParam);
        List<Dda> MontarListaDeDdaEmAberto(List<Dda> ddasSelecionados, TipoVinculoDdaEnum tipoDeVinculo);
        string DesfazerVinculo(List<Dda> listaDeDda);
        List<Dda> ObterPor(FiltroDeDda filtroDeDda);
        void Atualiza(List<Dda> ddasParaAtualizar);
        string TestarComunicacaoDdaOnlineApi(ContratoBancarioDePagamento contrato);
        string CredenciamentoDdaOnlineApi(ContratoBancarioDePagamento contrato);

        bool ChamadoPeloServico { get; set; }
    }
}
