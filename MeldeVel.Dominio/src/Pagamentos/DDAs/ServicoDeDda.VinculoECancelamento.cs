/*
 * Links one DDA title to a new boleto payment in SAP and cancels DDA titles, and also checks that
 * selected installments match a DDA before linking. VinculaPagamentoAoDda builds the digitable
 * line, picks the bank payment form, builds a Boleto with its MeioDePagamentoBoleto, saves it
 * through _servicoDePagamento, reads it back, and writes the resulting keys and status onto the
 * DDA. CancelarDda runs CancelaODda for each DDA inside one transaction.
 * ValidacaoDasParcelasSelecionadas reloads _parametrosPagamento, which VinculaPagamentoAoDda later
 * reads. The payment-form filters are shared fields that are changed in place on each lookup.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
namespace MeldeVel.Dominio.Pagamentos.DDAs
{
	public partial class ServicoDeDda : IServicoDeDda
	{
		private void VinculaPagamentoAoDda(Dda ddaParam)
		{
			string mensagemDeOcorrencia = "Status alterado para \"Vinculado\"";
			// Throws before anything is built if no digitable line can be made from the bar code.
			var linhaDigitavelBoleto = ObterLinhaDigitavel(ddaParam);
			// Must run before ObtemFormaDePagamentoBanco, which reads the contract's bank through
			// ddaParam.CodigoDoContrato.
			ddaParam.CodigoDoContrato = ddaParam.ContratoVinculo;
			var formaPagtoBanco = ObtemFormaDePagamentoBanco(ddaParam, linhaDigitavelBoleto);
			List<MeldeVel.Dominio.Pagamentos.Parcelas.Parcela> listaDeParcelas = ddaParam.ListaDeParcelas;
			// Both dates go through the same due-date service so they are compared on equal terms.
			// For example, if the due date maps to the 10th and the payment date to the 11th,
			// every discount below is cleared. If both map to the 10th, the discounts are kept.
			DateTime vencimentoAtualizado = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(ddaParam.VencimentoTitulo, null);
			DateTime pagtoAtualizado = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(ddaParam.DataPagamento, null);
			if (pagtoAtualizado > vencimentoAtualizado)
			{
				listaDeParcelas.ForEach(p =>
				{
					p.ValorDoDesconto = 0;
					p.PorcentagemDesconto = 0;
				});
			}
			// Exchange rates are fetched once for the distinct currencies of the installments, at
			// the server's current date.
			var moedas = listaDeParcelas.GroupBy(g => g.Moeda).Select(p => p.Key).ToList();
			var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(moedas, _dataDoServidor.DataAgora().Date);
			// The total is summed from the DDA's own list before UpdateParcelaDesconto returns its
			// list, so BoeSum and the payment values use the amounts as they stand here.
			var totalDoPagamento = ddaParam.ListaDeParcelas.Sum((x) => x.TotalDoPagamento);
			listaDeParcelas = _servicoDeParcela.UpdateParcelaDesconto(listaDeParcelas, taxasDeCambio);
			// A positive ContratoVinculo wins; otherwise the DDA's CodigoDoContrato is used.
			int codigoDoContrato = (decimal)(ddaParam.ContratoVinculo) > 0 ? ddaParam.ContratoVinculo : ddaParam.CodigoDoContrato;
			var contratoBancarioDePagamento = _todosOsContratos.ObterPor(codigoDoContrato);
			var primeiraParcela = ddaParam.ListaDeParcelas.FirstOrDefault();
			var observacaoSomatoriaDasParcelas = string.Join(", ", listaDeParcelas.Select(parcela => parcela.Observacao));
			// When the parameter is on, the installments' observations are joined with ", ".
			// Otherwise the text names the DDA title number.
			var observacao = _parametrosPagamento.SugerirObservacaoDoumentoNaPrevisao ? observacaoSomatoriaDasParcelas : $"Origem DDA Nº: { ddaParam.NumeroTituloCobranca }";
			// DueDate takes the adjusted payment date and DataVencimento the adjusted due date.
			// The user is either "SERVIÇO - " plus the machine name, or the logged-in user name.
			var boleto = new Boleto
			{
				CodigoBarras = ddaParam.CodigoDeBarras,
				CodigoDoContrato = codigoDoContrato,
				CreateDate = _dataDoServidor.DataAgora(),
				DueDate = pagtoAtualizado,
				LinhaDigitavel = linhaDigitavelBoleto.LinhaDigitavel,
				SegmentoDoBoleto = Convert.ToInt32(linhaDigitavelBoleto.SegmentoDoBoleto),
				DataVencimento = vencimentoAtualizado,
				CodigoBanco = ddaParam.CobrancaBancoCodigo,
				TipoBoleto = Convert.ToInt32(TiposDeMeioPagamento.Boleto).ToString(),
				TipoMeioPagamento = Convert.ToInt32(TiposDeMeioPagamento.Boleto),
				NumeroDoDocumento = ddaParam.NumeroTituloCobranca,
				CardCode = ddaParam.CodigoParceiro,
				BoeStatus = BoletoSituacao.Gerado.ToString(),
				BoeStatusEnum = BoletoStatus.Gerado,
				SituacaoDoBoleto = Convert.ToInt16(BoletoSituacao.Gerado),
				PmntDate = _dataDoServidor.DataAgora(),
				Observacao = observacao,
				FormaDePagamentoBanco = (int)formaPagtoBanco,
				BoeSum = totalDoPagamento,
				BeneficiarioDePagamento = primeiraParcela?.BeneficiarioDePagamento ?? 0.To<int>(),
				Usuario = ChamadoPeloServico ? ("SERVIÇO - " + _informacoesAmbiente.NomeMaquina) : _userName,  
				ItemDeFormulario = ddaParam.ItemDeFormulario
			};
			// Only when the contract links automatically to a third party and the guarantor's
			// inscription still has digits after removing symbols and leading zeros. In that case
			// the beneficiary is cleared and the third-party fields are filled from the assignor
			// (Cedente) data.
			if (contratoBancarioDePagamento.VinculoAutomaticoParaTerceiro && !string.IsNullOrEmpty(ddaParam.SacadorAvalistaNumeroInscricao?.RemovaSimbolos().TrimStart('0')))
			{
				boleto.BeneficiarioDePagamento = 0;
				var numeroInscricao = ddaParam.CedenteNumeroInscricao;
				boleto.TipoInscricaoTerceiro = (int)numeroInscricao.ObterTipoInscricao();
				boleto.InscricaoTerceiro = boleto.TipoInscricaoTerceiro.FormatarInscricaoCnpjCpf(numeroInscricao);
				boleto.NomeDoTerceiro = ddaParam.CedenteNome;
			}
			// With neither a third-party inscription nor a beneficiary, the third-party
			// inscription type is set to -1.
			if (string.IsNullOrEmpty(boleto.InscricaoTerceiro) && boleto.BeneficiarioDePagamento <= 0)
			{
				boleto.TipoInscricaoTerceiro = -1;
			}

			// Segment 5 makes the bank payment type Convenio; any other segment gives Boleto.
			var tipoPagamento = boleto.SegmentoDoBoleto == 5 ? TipoDePagamentoBancoEnum.Convenio : TipoDePagamentoBancoEnum.Boleto;
			boleto.TipoDePagamentoBancoEnum = tipoPagamento;
			// The payment means repeats the boleto's values and takes project settings from the
			// contract. It is validated on its own before saving.
			var meioDePagamento = new MeioDePagamentoBoleto(_validatorDeMeioDePagamentoBoleto)
			{
				CodigoDoBanco = boleto.CodigoBanco,
				CodigoBarras = boleto.CodigoBarras,
				CodigoDoContrato = boleto.CodigoDoContrato,
				DataDePagamento = boleto.DueDate,
				TotalDoPagamento = Convert.ToDecimal(totalDoPagamento),
				LinhaDigitavel = boleto.LinhaDigitavel,
				NumeroDoDocumento = boleto.NumeroDoDocumento,
				ValorDoBoleto = Convert.ToDecimal(totalDoPagamento),
				Vencimento = boleto.DataVencimento,
				Observacao = observacao,
				MesReferencia = boleto.DataVencimento,
				SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boleto.SegmentoDoBoleto,
				TipoDePagamento = (TiposDeMeioPagamento)boleto.TipoMeioPagamento,
				TiposDeMeioDePagamentoBoleto = (TiposDeMeioDePagamentoBoleto)Convert.ToInt32(boleto.TipoBoleto),
				FormaDePagamentoBanco = formaPagtoBanco,
				TipoDePagamentoBancoEnum = tipoPagamento,
				Projeto = contratoBancarioDePagamento.Projeto,
				RestrigirProjeto = contratoBancarioDePagamento.RestringirProjeto,
				BeneficiarioDePagamento = boleto.BeneficiarioDePagamento
			};
			// Installments are attached before the payment means is linked.
			boleto.IncluirParcela(listaDeParcelas.ToArray());
			boleto.VinculeMeioDePagamento(meioDePagamento);
			var ocorrencias = new OcorrenciasDoPagamento
			{
				Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.VinculoDeDda),
				Ocorrencia = "Geração do Pagamento pelo DDA Nº:" + ddaParam.NumeroTituloCobranca + " ",
				UsuarioProcesso = ChamadoPeloServico ? ("SERVIÇO - " + _informacoesAmbiente.NomeMaquina) : _userName,
				DataProcesso = DateTime.Now
			};
			boleto.ListaDeOcorrenciasDoPagamento.Add(ocorrencias);
			// Validation throws before Incluir, so an invalid payment means stops the link before
			// anything is saved.
			_validadorDeMeiodePagamentoBoleto.ValidateAndThrow(meioDePagamento);
			var chaveBoletoPagtoIncluido = _servicoDePagamento.Incluir(boleto);
			// The saved boleto is read back by its key, and the DDA takes its numbers from that
			// copy. If it cannot be found, the link stops before the DDA is changed in storage.
			var boletoPagtoIncluido = _servicoDePagamento.ObterPor(chaveBoletoPagtoIncluido);
			if (boletoPagtoIncluido == null) throw new Exception($"Boleto de Chave [{chaveBoletoPagtoIncluido}] não encontrado no SAP para o Vínculo com o DDA de Código de Barras [{ddaParam.CodigoDeBarras}]");
			ddaParam.CodigoDoContasAPagar = Convert.ToInt32(boletoPagtoIncluido.PmntNum);
			ddaParam.ChaveBoleto = Convert.ToInt32(boletoPagtoIncluido.BoeKey);
			ddaParam.NumeroBoleto = boletoPagtoIncluido.BoeNum;
			ddaParam.CodigoParceiro = boletoPagtoIncluido.CardCode;
			// The DDA becomes Vinculado. From then on, ValidaStatusDoDdaNoCancelamento rejects
			// cancelling it.
			ddaParam.StatusId = Convert.ToInt32(EnumDdaTipoStatus.Vinculado);
			ddaParam.MensagemDaUltimaOcorrencia = mensagemDeOcorrencia;
			// Here the service user is just "SERVIÇO", without the machine name used on the
			// boleto.
			ddaParam.UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName;
			ddaParam.DataDoProcesso = DateTime.Now;
			ddaParam.VinculoAutomaticoServico = ChamadoPeloServico;
			ddaParam.ContratoVinculo = contratoBancarioDePagamento.Codigo;
			var ocorrenciasDDA = new OcorrenciasDDA
			{
				Mensagem = mensagemDeOcorrencia,
				DataDeAlteracao = DateTime.Now,
				NomeDoArquivo = ddaParam.NomeDoArquivo,
				CodigoDoContrato = contratoBancarioDePagamento.Codigo,
				UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName,
			};
			ddaParam.ListaDeOcorrenciasDDA.Add(ocorrenciasDDA);
			// The adjusted dates are written back so the stored DDA matches the dates used on the
			// boleto.
			if (vencimentoAtualizado != ddaParam.VencimentoTitulo) ddaParam.VencimentoTitulo = vencimentoAtualizado;
			if (pagtoAtualizado != ddaParam.DataPagamento) ddaParam.DataPagamento = pagtoAtualizado;
			// The DDA is updated first; the occurrence is then inserted as its own record.
			_todosDda.Atualizar(ddaParam);
			_todasAsOcorrenciasDda.Incluir(ocorrenciasDDA);
		}
		/// <summary>
		/// Looks up the payment-form links for the boleto's type, with the segment left undefined,
		/// and keeps only the supported payment forms that have such a link. The first one is the
		/// default, unless the bank check below replaces it.
		/// </summary>
		private TiposDeFormaDePagamentoBancoEnum ObtemFormaDePagamentoBanco(Dda ddaParam, LinhaDigitavelDoBoleto linhaDigitavelBoleto)
		{
			// The boleto type from the digitable line is cast to TiposDeMeioPagamento for the
			// filter.
			var filtros = ContruaListaDeFiltro((TiposDeMeioPagamento)linhaDigitavelBoleto.TipoDeBoleto, TipoSegmentoDeBoletoEnum.NaoDefinido);
			// The map key is the payment form as an int and the value is the link's Codigo. Only
			// the keys are used below.
			var vinculoFormaPagtoBancoMeioPagto = _todosOsVinculosDeFormaDePagamentoBancoComMeio.ObterPor(filtros).ToDictionary(c => Convert.ToInt32(c.FormaDePagamentoBanco), c => c.Codigo);
			var listaSuportadasFormasdePagamentoBancoENum = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos()
				.Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();
			var bancoLinhaDigitavel = ObterBancoDaLinhaDigitavel(linhaDigitavelBoleto);
			var codigoBancoContrato = _todosOsContratos.ObterPor(ddaParam.CodigoDoContrato).CodigoDoBanco;
			TiposDeFormaDePagamentoBancoEnum formaPagtoBanco = (TiposDeFormaDePagamentoBancoEnum)listaSuportadasFormasdePagamentoBancoENum.FirstOrDefault().Key;
			// Diferença entre o Banco do Código de Barras e o Banco do Contrato apenas quando o tipo do boleto é Boleto Bancário.
			formaPagtoBanco = (bancoLinhaDigitavel != codigoBancoContrato & linhaDigitavelBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario) ?
				TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos : formaPagtoBanco;
			return formaPagtoBanco;
		}
		/// <summary>
		/// The first three characters of a boleto's digitable line are the bank code. A null line
		/// gives an empty string, which never equals a contract bank code unless that code is also
		/// empty.
		/// </summary>
		private string ObterBancoDaLinhaDigitavel(LinhaDigitavelDoBoleto linhaDigitavelDoBoleto) => linhaDigitavelDoBoleto.LinhaDigitavel?.Substring(0, 3) ?? string.Empty;

		/// <summary>
		/// Both filters are service fields changed in place, so the returned array holds the same
		/// shared objects, now set for this call.
		/// </summary>
		private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro(TiposDeMeioPagamento tipoMeioPagamento, TipoSegmentoDeBoletoEnum tipoSegmentoDeBoleto)
		{
			var listaDeFiltro = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>();
			listaDeFiltro.Add(this._filtroFormaDePagamentoBancoComMeioDePagamento);
			this._filtroFormaDePagamentoBancoComMeioDePagamento.MeioDePagamento = tipoMeioPagamento;
			listaDeFiltro.Add(this._filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento);
			this._filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento.SegmentoDoBoleto = tipoSegmentoDeBoleto;
			return listaDeFiltro.ToArray();
		}
		/// <summary>
		/// The line is derived from the DDA's bar code by GeraLinhaDigitavel; a null or empty
		/// result throws.
		/// </summary>
		private LinhaDigitavelDoBoleto ObterLinhaDigitavel(Dda ddaParam)
		{
			var linhaDigitavelDoBoleto = new LinhaDigitavelDoBoleto
			{
				CodigoDeBarras = ddaParam.CodigoDeBarras
			};
			linhaDigitavelDoBoleto.GeraLinhaDigitavel();
			if (string.IsNullOrEmpty(linhaDigitavelDoBoleto.LinhaDigitavel))
			{
				throw new Exception("Não foi possivel Gerar a Linha digitavel para o Codigo de Barras[" + ddaParam.CodigoDeBarras + "] do DDA Selecionados");
			}
			return linhaDigitavelDoBoleto;
		}
		/// <summary>
		/// Every DDA is cancelled inside one transaction. Complete is reached only if no DDA
		/// throws, so one failure leaves the whole batch uncommitted.
		/// </summary>
		public void CancelarDda(List<Dda> listaDeDda)
		{
			using (var transacao = _controleDeTransacao.Crie())
			{
				foreach (Dda dda in listaDeDda)
				{
					CancelaODda(dda);
				}
				transacao.Complete();
			}
		}
		/// <summary>
		/// Status check, field updates, DDA update and occurrence insert run in that order for one
		/// DDA.
		/// </summary>
		private void CancelaODda(Dda ddaParam)
		{
			try
			{
				var mensagemDeOcorrencia = "Status do título alterado para \"Cancelado\"";
				ValidaStatusDoDdaNoCancelamento(ddaParam);
				ddaParam.StatusId = Convert.ToInt32(EnumDdaTipoStatus.Cancelado);
				ddaParam.MensagemDaUltimaOcorrencia = mensagemDeOcorrencia;
				// The DDA gets the user name, while the occurrence gets "SERVIÇO" when called by
				// the service.
				ddaParam.UsuarioDoProcesso = _userName;
				ddaParam.DataDoProcesso = DateTime.Now;
				var ocorrenciasDDA = new OcorrenciasDDA
				{
					Mensagem = mensagemDeOcorrencia,
					CodigoDoContrato = ddaParam.CodigoDoContrato,
					DataDeAlteracao = DateTime.Now,
					UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName,
					NomeDoArquivo = ddaParam.NomeDoArquivo,
				};
				ddaParam.ListaDeOcorrenciasDDA.Add(ocorrenciasDDA);
				_todosDda.Atualizar(ddaParam);
				_todasAsOcorrenciasDda.Incluir(ocorrenciasDDA);
			}
			catch (Exception ex)
			{
				// Only the message is passed on. The original exception's type and stack trace are
				// not kept.
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Only Vinculado and Cancelado are rejected; any other status may be cancelled.
		/// </summary>
		private static void ValidaStatusDoDdaNoCancelamento(Dda ddaParam)
		{
			if (ddaParam.StatusId == Convert.ToInt32(EnumDdaTipoStatus.Vinculado))
				throw new Exception($"Não permitido o cancelamento do DDA, Documento Nr.[{ddaParam.NumeroTituloCobranca}] " +
					"com Status[Vinculado]");
			else if (ddaParam.StatusId == Convert.ToInt32(EnumDdaTipoStatus.Cancelado))
				throw new Exception($"Não permitido o cancelamento do DDA, Documento Nr.[{ddaParam.NumeroTituloCobranca}] " +
					"com Status[Cancelado]");
		}
		/// <summary>
		/// Throws with a message on the first rule broken, and otherwise returns without changing
		/// the installments' owner checks. It also reloads _parametrosPagamento, which
		/// VinculaPagamentoAoDda reads.
		/// </summary>
		public void ValidacaoDasParcelasSelecionadas(Dda ddaParam)
		{
			_parametrosPagamento = _todosOsParametros.Obter();
			var listaDeParcelas = ddaParam.ListaDeParcelas;
			// An empty installment list is rejected before any lookup.
			if (!(listaDeParcelas.Count > 0))
				throw new Exception("Não foram selecionadas nenhuma parcela para ser vincualda no DDA!");
			var moedas = listaDeParcelas.GroupBy(g => g.Moeda).Select(p => p.Key).ToList();
			var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(moedas, _dataDoServidor.DataAgora().Date);
			listaDeParcelas = _servicoDeParcela.UpdateParcelaImpostoRetido(listaDeParcelas, taxasDeCambio);
			// The total is taken after withheld taxes are updated. When the DDA has discount by
			// instruction, the installments' discounts are subtracted. For example, installments
			// totalling 1050 with 50 discount give 1000; against a nominal value of 1000 the
			// difference is 0.
			var totalParcelasSelecionadas = listaDeParcelas.Sum((x) => x.TotalDoPagamento);
			if (ddaParam.DescontoPorInstrucao)
				totalParcelasSelecionadas -= listaDeParcelas.Sum((x) => x.ValorDoDesconto);
			var diferenca = Math.Abs(ddaParam.ValorNominalTitulo.To<decimal>() - totalParcelasSelecionadas);
			// Either value check can flag the difference, but no exception is thrown when the DDA
			// allows paying with fines and interest.
			if ((ValidarValorPagamentoParcial(diferenca) || ValidarValorDescontoPorInstruçao(ddaParam, totalParcelasSelecionadas, diferenca)) && !ddaParam.PermitirPagaBoletoMultaJuros)
			{
				throw new Exception($"Existem Diferenças entre o Valor do DDA[{ ddaParam.ValorNominalTitulo:F}] " +
					$"e o Valor das Parcelas[{ totalParcelasSelecionadas:F}] Selecionadas");
			}
			var contratoBancarioDePagamento = _servicoDoContrato.ObterPorCodigo(ddaParam.CodigoDoContrato, false);
			var cpfCnpj = ddaParam.CedenteNumeroInscricao.RemoverFormatacao();
			var cpfCnpjSacado = ddaParam.SacadorAvalistaNumeroInscricao.RemoverFormatacao();
			// The assignor's inscription is used unless the contract links to a third party and
			// the guarantor's inscription has digits after stripping leading zeros. In that case
			// the guarantor is tried first and the assignor is the fallback.
			var parceiroDoSapComCnpj = !contratoBancarioDePagamento.VinculoAutomaticoParaTerceiro || string.IsNullOrEmpty(cpfCnpjSacado.TrimStart('0')) ?
			_todosOsParceiros.ObterPorCnpj(cpfCnpj, TipoDeParceiro.Fornecedor) :
			_todosOsParceiros.ObterPorCnpj(cpfCnpjSacado, TipoDeParceiro.Fornecedor) ?? _todosOsParceiros.ObterPorCnpj(cpfCnpj, TipoDeParceiro.Fornecedor);
			var codigosDosParceirosDoDda = new List<string>();
			if (parceiroDoSapComCnpj != null) codigosDosParceirosDoDda.Add(parceiroDoSapComCnpj.Codigo);
			List<Parceiro> parceirosDoSapComRaizCnpj = new List<Parceiro>();
			// With root-CNPJ matching, inscriptions shorter than an unmasked CNPJ are cut to
			// TamanhoCpf characters and longer ones to TamnhoRaizCnpj. Every supplier found by
			// that prefix is accepted.
			if (contratoBancarioDePagamento.UsarCnpjRaizNoDda)
			{
				cpfCnpj = ddaParam.CedenteNumeroInscricao.RemovaSimbolos().Length < TamanhoDoCnpjSemMascara ? ddaParam.CedenteNumeroInscricao.RemovaSimbolos().Substring(0, TamanhoCpf) : ddaParam.CedenteNumeroInscricao.RemovaSimbolos().Substring(0, TamnhoRaizCnpj);
				parceirosDoSapComRaizCnpj = _todosOsParceiros.ObterSimplesPorCnpj(new List<string> { cpfCnpj }, null, contratoBancarioDePagamento.UsarCnpjRaizNoDda, TipoDeParceiro.Fornecedor);
				parceirosDoSapComRaizCnpj.ForEach(x => codigosDosParceirosDoDda.Add(x.Codigo));
			}
			var beneficiarioDePagamento = listaDeParcelas.FirstOrDefault()?.BeneficiarioDePagamento ?? 0.To<int>();
			// Fails only when no supplier was found by either lookup and the first installment has
			// no beneficiary.
			if (parceiroDoSapComCnpj == null && !parceirosDoSapComRaizCnpj.Any() && (decimal)beneficiarioDePagamento == 0)
				throw new Exception($"Não foi encontrado o Parceiro de Negócio de Inscrição [{ddaParam.CedenteNumeroInscricao}] no SAP!");
			// A beneficiary must exist among the company's contacts, and its authorized
			// inscription must equal the DDA assignor's, both compared without symbols. Then the
			// first installment's supplier is accepted.
			if (beneficiarioDePagamento > 0)
			{
				var beneficiario = _todosOsParceiroContato.ObterPor(beneficiarioDePagamento, _empresaLogada.CompanyDb);
				if (beneficiario == null) throw new Exception($"O Beneficiário [{beneficiarioDePagamento}] do Pagamento não encontrado nos contatos do SAP");
				if ((beneficiario.CnpjCpfAutorizado?.RemovaSimbolos() ?? String.Empty) != (ddaParam.CedenteNumeroInscricao?.RemovaSimbolos() ?? String.Empty))
				{
					throw new Exception("A Inscrição [" + beneficiario.CnpjCpfAutorizado.RemovaSimbolos() + "] do Beneficiário do Pagamento, diferente da inscrição ["
					+ ddaParam.CedenteNumeroInscricao.RemovaSimbolos() + "] do DDA!");
				}
				codigosDosParceirosDoDda.Add(listaDeParcelas.FirstOrDefault()?.CodigoFornecedor ?? string.Empty);
			}
			// Every installment's supplier must be among the accepted codes, so one unmatched
			// installment rejects the whole selection.
			if (listaDeParcelas.Count(x => !codigosDosParceirosDoDda.Contains(x.CodigoFornecedor)) > 0) throw new Exception("Existem parceiro de Negócio nas parcelas selecionadas, diferente do parceiro do DDA!");
			if (contratoBancarioDePagamento.UsarCnpjRaizNoDda) AtualizarParceiroFornecedorCasoNecessario(ddaParam, parceiroDoSapComCnpj, parceirosDoSapComRaizCnpj);
		}
	}

}
