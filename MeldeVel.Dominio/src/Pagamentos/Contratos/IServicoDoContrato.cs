/*
 * Defines the payment contract service. It covers create, update and remove for
 * ContratoBancarioDePagamento; lookups by code, filters, branch or default; layout queries; and
 * updates to API data and sequence counters. Several reads take a flag that decides whether the
 * layout or line comes with the contract.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface IServicoDoContrato
    {
        void Atualizar(ContratoBancarioDePagamento contratoBancarioDePagamento);
        void Incluir(ContratoBancarioDePagamento contratoBancarioDePagamento);
        List<KeyValuePair<int, string>> ObterDicionarioComTodosOsContratos();
        /// <summary>
        /// ObterPorCodigo defaults comLayout to false, while ObterPor defaults comLinha to true, so
        /// the two single-contract reads differ in their defaults.
        /// </summary>
        ContratoBancarioDePagamento ObterPorCodigo(int codigo, bool comLayout = false);
        ContratoBancarioDePagamento ObterPor(int codigo, bool comLinha = true);
        void Remover(int codigo);
        List<ContratoBancarioDePagamento> ObterTodos();
        List<ContratoBancarioDePagamento> ObterIntegradosAVanApi();
        List<ContratoBancarioDePagamento> ObterPor(int[] codigos, bool comLayout = false);
        List<ContratoBancarioDePagamento> ObterComParametrosApiPor(int[] codigos);
        /// <summary>
        /// Accepts an array of filter objects, each supplying a predicate; the
        /// FiltroContratoDePagamento overload takes one filter object instead.
        /// </summary>
        List<ContratoBancarioDePagamento> ObterPor(IFiltraContratoBancarioDePagamento[] filtros, bool comLayout = false);
        List<ContratoBancarioDePagamento> ObterPor(FiltroContratoDePagamento filtros);
        ContratoBancarioDePagamento ObterPadrao(bool comLayout = false);
        List<ContratoBancarioDePagamento> ObterPorFilial(int filialSelecionada);
        ILayoutDePagamento ObterLayout(string codigoLayout);
        /// <summary>
        /// Layouts come back as object keys mapped to text, optionally narrowed by a list of layout
        /// types and then also by a bank.
        /// </summary>
        Dictionary<object, string> ObterLayouties();
        Dictionary<object, string> ObterLayouties(List<int> tipoLayout);
        Dictionary<object, string> ObterLayouties(List<int> tipoLayout, string banco);
        IEnumerable<Banco> ObterBancosComLayouties();
        string TestarComunicacaoBoletoOnlineApi(ContratoBancarioDePagamento contrato);
        IdentificacaoDaContaCorrente ObterContaContratoSacado(ContratoBancarioDePagamento contrato);
        void AtualizarDadosApi(ContratoBancarioDePagamento contrato);
        /// <summary>
        /// Separate update calls exist for the API sequence, the online payment sequence and the
        /// remittance sequence.
        /// </summary>
        void AtualizarSquencialApi(ContratoBancarioDePagamento contrato);
        void AtualizarSequencialPagamentoOnline(ContratoBancarioDePagamento contrato);
        void AtualizarSequenciaRemessa(ContratoBancarioDePagamento contrato);
        void ValidarContratoPadrao(ContratoBancarioDePagamento contratoBancarioDePagamento);
        void ValidarContratoPadraoDaFilial(ContratoBancarioDePagamento contratoBancarioDePagamento);
        void AtualizarDadosDdaApi(ContratoBancarioDePagamento contrato);
        List<ContratoBancarioDePagamento> ObterTodosQueProcessaRetornoDdaPeloServico();
    }
}
