/*
 * Collects the bank-side records behind a selection of online payments, checks the licence of the
 * branches they involve, keeps API sequence records and contract API data in step, and maps a
 * payment and process to a web-service operation. Each Preencher method handles one kind of origin
 * (boleto, transfer between accounts, transfer to client): it loads the stored documents, asks the
 * payment service which of them are ready for online processing, and appends those to a list the
 * caller passes in. The API methods read and write the _pagamentoOnline field, so the parameters
 * and tokens held there are what get copied back into the contract.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
	public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
	{
		private void ValidaLirLicencaPagamentos(List<PagamentoSelecao> pagamentosSelecaoDoBanco)
		{
			// An empty selection returns before the validator is called, so no licence check
			// happens.
			if (!pagamentosSelecaoDoBanco.Any()) return;

			// Branch codes come from three sources: each parcel of a boleto, the destination
			// branch of a transfer between accounts (kept only when above zero, and a null origin
			// drops out through ?.), and each parcel of a transfer to a client.
			var filiaisBoleto = pagamentosSelecaoDoBanco
				.Where(x => x.BoletoOrigem != null)
				.SelectMany(x => x.BoletoOrigem.Parcelas.Select(p => p.CodigoDaFilial));
			var filiaisPorTransferencia = pagamentosSelecaoDoBanco
				.Where(x => x.TransferenciaOrigem?.FilialDestinoCodigo > 0)
				.Select(x => x.TransferenciaOrigem.FilialDestinoCodigo);
			var filiaisPorTransferenciaCliente = pagamentosSelecaoDoBanco
				.Where(x => x.TransferenciaClienteOrigem != null)
				.SelectMany(x => x.TransferenciaClienteOrigem.Parcelas.Select(p => p.CodigoDaFilial));

			// Union already drops duplicates. For example, branches 1 and 2 from boletos and 2
			// from a transfer give [1, 2].
			var filiais = filiaisBoleto.Union(filiaisPorTransferencia).Union(filiaisPorTransferenciaCliente).Distinct().ToList();

			_validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(filiais));
		}

		/// <summary>
		/// Builds one licensing entry per distinct branch code, and every entry uses the connected
		/// company database. GroupBy collapses repeats, so [3, 3, 5] gives two entries.
		/// </summary>
		private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<int> filiais) =>
			filiais.GroupBy(f => f).Select(grupoFiliais => new EmpresaLicenciamento
			{
				CodigoDaFilial = grupoFiliais.Key,
				BancoDeDados = _empresaDoSapConectada.CompanyDb
			}).ToList();

		private void PreencherPagamentoBoleto(List<PagamentoSelecao> pagamentos, List<PagamentoSelecao> pagamentosSelecaoDoBanco)
		{
			// Passing true asks the service to load parcels along with the boletos.
			var pagamentosBoleto = ObterPagamentosBoleto(pagamentos, true);
			if (!pagamentosBoleto.Any()) return;
			var pagamentosParaProcessamentoOnline = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(pagamentosBoleto);
			if (pagamentosParaProcessamentoOnline.Any()) pagamentosSelecaoDoBanco.AddRange(pagamentosParaProcessamentoOnline);
		}

		private List<Boleto> ObterPagamentosBoleto(List<PagamentoSelecao> pagamentos, bool incluirParcelas = false)
		{
			var pagamentosBoletos = new List<Boleto>();

			// Every item's BoletoOrigem is read with no null check, so each item passed in must
			// carry one. Keys that are not above zero after conversion are dropped.
			var listaBoleBoeKey = pagamentos.Select(x => x.BoletoOrigem.BoeKey.To<long>())
				.Where(b => b > 0)
				.ToList();

			// If no key is left, an empty list is returned without calling the service.
			if (!listaBoleBoeKey.Any()) return pagamentosBoletos;

			return _servicoDePagamento.ObterPor(listaBoleBoeKey, incluirParcelas);

		}

		private void PreencherPagamentoTransferenciaEntreContas(List<PagamentoSelecao> pagamentos, List<PagamentoSelecao> pagamentosSelecaoDoBanco)
		{
			var pagamentosTransferencias = ObterPagamentosTransferenciaEntreContas(pagamentos);
			if (!pagamentosTransferencias.Any()) return;
			var pagamentosParaProcessamentoOnline = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(pagamentosTransferencias);
			if (pagamentosParaProcessamentoOnline.Any()) pagamentosSelecaoDoBanco.AddRange(pagamentosParaProcessamentoOnline);
		}

		private List<TransferenciaEntreConta> ObterPagamentosTransferenciaEntreContas(List<PagamentoSelecao> pagamentos)
		{
			var pagamentosTransferencias = new List<TransferenciaEntreConta>();

			// Every item must carry a TransferenciaOrigem. Ids of zero or below are skipped.
			var listaIds = pagamentos.Select(x => x.TransferenciaOrigem.Id)
				.Where(b => b > 0)
				.ToList();

			if (!listaIds.Any()) return pagamentosTransferencias;

			// The filter sets only the id list.
			var filtros = new FiltroTransferenciaEntreConta
			{
				ListaDeIds = listaIds
			};

			return _servicoDeTransferenciaEntreConta.ObterPor(filtros);
		}

		private void PreencherPagamentoTransferenciaClientes(List<PagamentoSelecao> pagamentos, List<PagamentoSelecao> pagamentosSelecaoDoBanco)
		{
			var pagamentosTransferenciaParaClientes = ObterPagamentosTransferenciaClientes(pagamentos, true);
			if (!pagamentosTransferenciaParaClientes.Any()) return;
			var pagamentosParaProcessamentoOnline = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(pagamentosTransferenciaParaClientes);
			if (pagamentosParaProcessamentoOnline.Any()) pagamentosSelecaoDoBanco.AddRange(pagamentosParaProcessamentoOnline);
		}

		private List<TransferenciaParaCliente> ObterPagamentosTransferenciaClientes(List<PagamentoSelecao> pagamentos, bool incluirParcelas = false)
		{
			var pagamentosTransferenciaParaCliente = new List<TransferenciaParaCliente>();

			// Every item must carry a TransferenciaClienteOrigem. Ids of zero or below are
			// skipped.
			var listaIds = pagamentos.Select(x => x.TransferenciaClienteOrigem.Id)
				.Where(b => b > 0)
				.ToList();

			if (!listaIds.Any()) return pagamentosTransferenciaParaCliente;

			return _servicoDeTransferenciaParaCliente.ObterPor(listaIds, incluirParcelas);
		}

		private SequencialApiPagamentoOnline ObterESalvaSequencialApiPagamento(SequencialApiPagamentoOnline sequenciasApiPagamento)
		{
			// A positive Codigo means the record is already stored, so it is updated and the same
			// instance is returned. Otherwise it is inserted and reloaded by the new code, so the
			// caller gets the stored state.
			if (sequenciasApiPagamento.Codigo > 0)
			{
				_todasAsSequencialApiPagamentoOnline.Atualizar(sequenciasApiPagamento);
				return sequenciasApiPagamento;
			}

			var codigo = _todasAsSequencialApiPagamentoOnline.Incluir(sequenciasApiPagamento);
			return _todasAsSequencialApiPagamentoOnline.ObterPor(codigo);
		}

		private void PreencherParametroApiCasoNecessario(ContratoBancarioDePagamento contrato)
		{
			// A contract with no API parameters leaves the current _pagamentoOnline parameters as
			// they are.
			if (!contrato.ParametrosApi.Any()) return;

			if (_pagamentoOnline.ParametrosApi == null) _pagamentoOnline.ParametrosApi = new List<IParametroApi>();
			// Cleared first so that parameters from an earlier contract do not stay mixed in with
			// the new copies.
			_pagamentoOnline.ParametrosApi.Clear();
			contrato.ParametrosApi.ForEach(p => _pagamentoOnline.ParametrosApi.Add(new ParametroApi
			{
				Nome = p.Nome,
				Valor = p.Valor
			}));
		}

		private void AtualizaContratoDadosApi(ContratoBancarioDePagamento contrato, IPagamentoOnlineApi apiRegistro)
		{
			// The contract is neither changed nor saved during API simulation, or when the
			// registration API does not show token validity.
			if (EmSimulacaoDeApi) return;
			if (!apiRegistro.ExibirGravarValidadeToken)
			{
				return;
			}

			// Validity and refresh token are copied only when the token itself differs, so an
			// unchanged token keeps its stored validity.
			if (contrato.TokenApi != _pagamentoOnline.Token)
			{
				contrato.TokenApi = _pagamentoOnline.Token;
				contrato.ValidadeTokenApi = _pagamentoOnline.ValidadeToken;
				contrato.RefreshTokenApi = _pagamentoOnline.RefreshToken;
			}
			if (contrato.ChaveAutenticacao3Api != _pagamentoOnline.ChaveAutenticacao3) contrato.ChaveAutenticacao3Api = _pagamentoOnline.ChaveAutenticacao3;
			// Reaching this line always saves the contract, even when no field changed.
			_servicoDoContrato.AtualizarDadosApi(contrato);
		}

		private EnumTipoProcessoWebService ObterOperacao(DocumentoPagamento pagamento, string processo)
		{
			// Cancellation and release are checked before the payment type, so they apply to every
			// type.
			if (processo == ProcessoCancelamento) return EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca;
			if (processo == ProcessoLiberacao) return EnumTipoProcessoWebService.LiberarPagamento;
			switch (pagamento.TipoPagamento)
			{
				case EnumTipoPagamentoOnline.PagamentoBoleto:
				case EnumTipoPagamentoOnline.PagamentoArrecadacao:
				case EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras:
				case EnumTipoPagamentoOnline.PagamentoTed:
				case EnumTipoPagamentoOnline.PagamentoTransferencia:
					// Any process other than ProcessoEnvio is treated here as a query. For
					// example, a boleto with ProcessoEnvio gives RegistroPagamento, and a PIX QR
					// code with another process gives ConsultarPixPagamento.
					return ProcessoEnvio == processo
						? EnumTipoProcessoWebService.RegistroPagamento
						: EnumTipoProcessoWebService.ConsultarPagamento;
				case EnumTipoPagamentoOnline.TransferenciaPix:
				case EnumTipoPagamentoOnline.PagamentoPixQrCode:
					return ProcessoEnvio == processo
						? EnumTipoProcessoWebService.RegistroPixPagamento
						: EnumTipoProcessoWebService.ConsultarPixPagamento;
			}

			// Any payment type not listed above, for sending or querying, falls through to NaoInformado.
			return EnumTipoProcessoWebService.NaoInformado;
		}
	}
}
