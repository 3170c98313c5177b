/*
 * Builds payment forecasts (Boleto) inside the partial ServicoDePagamento. Installments are
 * grouped by supplier into one forecast each, paid by the OrdemDePagamentoADisposicao method. Each
 * forecast gets the supplier's account, a due date moved to a business day, and a linked
 * payment-method object. Helpers pick the transfer kind by comparing bank codes and choose the
 * bank payment form through shared filter fields. A batch routine submits boletos one by one and
 * returns the installments of those that failed.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Arquivos.Bancos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
	public partial class ServicoDePagamento : IServicoDePagamento
	{
		/// <summary>
		/// Sets the transfer kind, account type and payment method on previsao. It compares
		/// bancoDoPagamento with the contract's bank code, treating a null code as "". Example: a
		/// Ted with bank "001" and contract bank "001" gives CreditoEmConta, and with contract bank
		/// "237" it gives TED_CIP. An enum value other than Pix, Ted or Doc leaves previsao
		/// unchanged.
		/// </summary>
		private static void ObtemTipoDeTransferencia(ParametroDaTransferenciaEmLote parametroDaTransferenciaEmLote, ContratoBancarioDePagamento contratoBancario, MeldeVel.Dominio.Parceiros.ContaBancariaDoParceiro contaPadraoDoParceiro, string bancoDoPagamento, Boleto previsao)
		{
			switch (parametroDaTransferenciaEmLote.TipoDeTransferenciaEnum)
			{
				case TipoTransferenciaPadraoEnum.Pix:
					if (bancoDoPagamento == (contratoBancario.CodigoDoBanco ?? ""))
					{
						// Inside the Pix case the enum test is already true, so the key fields are
						// filled even when the account has no key. A null account gives "" and 0.
						if (!string.IsNullOrEmpty(contaPadraoDoParceiro?.ChavePix) || parametroDaTransferenciaEmLote.TipoDeTransferenciaEnum == TipoTransferenciaPadraoEnum.Pix)
						{
							previsao.ChavePix = contaPadraoDoParceiro?.ChavePix ?? "";
							previsao.TipoChavePix = contaPadraoDoParceiro?.TipoChavePix ?? 0;
							previsao.TipoTransfEnum = TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco;

							previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
							previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.PixTransferencia;
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(contaPadraoDoParceiro?.ChavePix) || parametroDaTransferenciaEmLote.TipoDeTransferenciaEnum == TipoTransferenciaPadraoEnum.Pix)
						{
							previsao.ChavePix = contaPadraoDoParceiro?.ChavePix ?? "";
							previsao.TipoChavePix = contaPadraoDoParceiro?.TipoChavePix ?? 0;
							previsao.TipoTransfEnum = TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco;
							previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
							previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.PixTransferencia;
						}
					}
					break;
				case TipoTransferenciaPadraoEnum.Ted:
					if (bancoDoPagamento == (contratoBancario.CodigoDoBanco ?? ""))
					{
						previsao.TipoTransfEnum = TiposDeTransferenciaEnum.CreditoEmConta;
						previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
						previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia;
					}
					else
					{
						previsao.TipoTransfEnum = TiposDeTransferenciaEnum.TED_CIP;
						previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
						previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia;
					}
					break;
				case TipoTransferenciaPadraoEnum.Doc:
					if (bancoDoPagamento == (contratoBancario.CodigoDoBanco ?? ""))
					{
						previsao.TipoTransfEnum = TiposDeTransferenciaEnum.CreditoEmConta;
						previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
						previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia;
					}
					else
					{
						previsao.TipoTransfEnum = TiposDeTransferenciaEnum.DOC;
						previsao.TipoContaFornecedor = contaPadraoDoParceiro?.TipoConta ?? 0;
						previsao.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia;
					}
					break;
			}
		}
		/// <summary>
		/// Acts only when the payment parameters exist and allow a document account. If an
		/// installment of this supplier carries full bank data, the ref is replaced by the supplier
		/// account matching that bank, agency and account. A failed match sets it to null. With no
		/// such installment, the ref keeps the caller's value.
		/// </summary>
		private void PreencherContaPadraoParceiroComContaDocumentoSeNecessario(
			List<Parcela> parcelas,
			List<MeldeVel.Dominio.Parceiros.ContaBancariaDoParceiro> contasDoParceiro,
			string parceiroCodigo,
			ref MeldeVel.Dominio.Parceiros.ContaBancariaDoParceiro contaPadraoDoParceiro)
		{
			if (_parametrosPagamento == null || !_parametrosPagamento.PermitirInformarContaPagamentoDocumento)
			{
				return;
			}

			var parcelaComConta = ObterParcelaComContaParaPagamento(parcelas, parceiroCodigo);

			if (parcelaComConta != null)
			{
				// Agency and account are compared only up to the first '-', so "1234-5" matches
				// "1234". A null agency or account on both sides also counts as equal.
				contaPadraoDoParceiro = contasDoParceiro.FirstOrDefault(p =>
					p.CodigoDoParceiro == parceiroCodigo &&
					p.CodigoDoBanco == (parcelaComConta.BancoPagamento ?? "") &&
					p.NumeroDaAgencia?.Split('-')[0] == parcelaComConta.AgenciaPagamento?.Split('-')[0] &&
					p.NumeroDaConta?.Split('-')[0] == parcelaComConta.ContaPagamento?.Split('-')[0]);
			}
		}
		/// <summary>
		/// When enabled, takes the first installment with a positive BeneficiarioDePagamento and
		/// looks up that contact for this partner. The ref is always overwritten, so it becomes
		/// null when the list is null or nothing matches.
		/// </summary>
		private void TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(List<Parcela> listaDeParcelas, ref MeldeVel.Dominio.Parceiros.ParceiroContato contatoBeneficiario, List<MeldeVel.Dominio.Parceiros.ParceiroContato> contatosBeceficiarios, string parceiroCodigo)
		{
			if (_parametrosPagamento == null || !_parametrosPagamento.PermitirInformarPagamentoTerceiroDocumento)
				return;

			var parcelaComBeneficiario = listaDeParcelas.FirstOrDefault(x => x.BeneficiarioDePagamento > 0);
			contatoBeneficiario =
				contatosBeceficiarios?.FirstOrDefault(x =>
					x.ParceiroCodigo == parceiroCodigo &&
					x.Codigo == parcelaComBeneficiario?.BeneficiarioDePagamento);
		}
		/// <summary>
		/// Values that are only whitespace count as blank, so all three of bank, agency and account
		/// must hold real text.
		/// </summary>
		private static Parcela ObterParcelaComContaParaPagamento(List<Parcela> parcelas, string parceiroCodigo)
		{
			return parcelas.FirstOrDefault(p =>
				p.CodigoFornecedor == parceiroCodigo &&
				!string.IsNullOrEmpty(p.BancoPagamento?.Trim()) &&
				!string.IsNullOrEmpty(p.AgenciaPagamento?.Trim()) &&
				!string.IsNullOrEmpty(p.ContaPagamento?.Trim()));
		}

		/// <summary>
		/// Adds one forecast per supplier code to listaDePrevisaoDePagamento. When
		/// PagarNoContratoPadraoDaFilial is set, the contratoBancario parameter is replaced in each
		/// group by the default contract of the first installment's branch. If none exists, an
		/// empty contract is used.
		/// </summary>
		private void ObterOrdemDePagamentoPorAgrupamentoDeParcela(List<Parcela> parcelas, ParametroDaOrdemDePagamentoADisposicao parametroDaTransferenciaEmLote, ContratoBancarioDePagamento contratoBancario, ICollection<Boleto> listaDePrevisaoDePagamento, ConfiguracaoDeBanco configuracaoDeBanco, List<ContratoBancarioDePagamento> contratosPadroesDasFiliais = null)
		{
			foreach (var grupoFornecedor in parcelas.GroupBy(x => x.CodigoFornecedor))
			{
				var primeiraParcela = grupoFornecedor.FirstOrDefault();

				if (parametroDaTransferenciaEmLote.PagarNoContratoPadraoDaFilial)
				{
					contratoBancario = contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == primeiraParcela?.CodigoDaFilial) ?? new ContratoBancarioDePagamento();
				}

				var fornecedor = this._todosOsParceiros.ObterPor(grupoFornecedor.Key);
				// Descending order on ContaPadrao puts the default account first, so
				// FirstOrDefault below takes it, or null when the supplier has no account at this
				// bank.
				var contasDoFornecedor = this._todasAsContasBancariasDoParceiro.ObterPor(fornecedor.Codigo, contratoBancario.CodigoDoBanco, _empresaLogada.CompanyDb).OrderByDescending(c => c.ContaPadrao).ToList();
				var contaPadraoDoFornecedor = contasDoFornecedor.FirstOrDefault();

				// The whole list is passed, but the helper filters by supplier code, so only this
				// group's installments can supply the account.
				PreencherContaPadraoParceiroComContaDocumentoSeNecessario(parcelas, contasDoFornecedor, grupoFornecedor.Key, ref contaPadraoDoFornecedor);

				// Example: installments of 100.00 and 50.25 for this supplier give BoeSum 150.25.
				decimal somatoria = parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key).Sum(p => p.TotalDoPagamento);
				// The latest due date of the group is used, or today when there is none. The
				// result is then moved to the next business day.
				var maiorVencimento = parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key).OrderByDescending(x => x.DataVencimento).FirstOrDefault()?.DataVencimento ?? DateTime.Today;
				var proximoDiaUtil = this._servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(maiorVencimento);

				Boleto previsao = new Boleto()
				{
					CardCode = grupoFornecedor.Key,
					CardName = fornecedor.RazaoSocial,
					CodigoDoContrato = contratoBancario.Codigo,
					CodigoContaDoForn = contaPadraoDoFornecedor?.Codigo ?? Convert.ToInt32(0),
					CodigoBanco = contaPadraoDoFornecedor?.CodigoDoBanco ?? contratoBancario.CodigoDoBanco,
					NumeroDaAgencia = contaPadraoDoFornecedor?.NumeroDaAgencia,
					NumeroDaConta = contaPadraoDoFornecedor?.NumeroDaConta,
					BoeSum = somatoria,
					BPBankCod = contratoBancario.CodigoDoBanco,
					TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
					SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
					TipoMeioPagamentoEnum = TiposDeMeioPagamento.OrdemDePagamentoADisposicao,
					TipoMeioPagamento = (int)TiposDeMeioPagamento.OrdemDePagamentoADisposicao,
					SegmentoDoBoleto = (int)TipoSegmentoDeBoletoEnum.NaoDefinido,
					TipoTransfEnum = TiposDeTransferenciaEnum.Nenhum,
					DataVencimento = proximoDiaUtil,
					TipoDePagamentoBanco = (int)TipoDePagamentoBanco.TipoDePagamentoBancoEnum.Fornecedor,
					ItemDeFormulario = parametroDaTransferenciaEmLote.ItemDeFormulario,
					FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.OrdemDePagamentoADisposicao,
					Contrato = contratoBancario,
					BoletoEhValido = contaPadraoDoFornecedor != null
				};
				// This search runs over every installment, not just this group. The first positive
				// ItemDeFormulario found anywhere replaces the parameter's value.
				var parcelaComSerie = parcelas.FirstOrDefault(x => x.ItemDeFormulario > 0);

				if (parcelaComSerie != null)
				{
					previsao.ItemDeFormulario = parcelaComSerie.ItemDeFormulario;
				}
				var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
				previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
				Parcela parcelaComNota = grupoFornecedor.FirstOrDefault(x => x.NumeroNota > 0);

				// Document reference data is copied only when the contract generates segment F and
				// the installment is not a manual accounting entry.
				if (parcelaComNota != null && contratoBancario.GerarSegmentoF && parcelaComNota.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
				{
					previsao.DataReferenciaNota = parcelaComNota.DataDocumento;
					previsao.NumeroParcelaNotificacao = parcelaComNota.NumeroDaParcela.ToString();
					previsao.SerieStr = parcelaComNota.SerieStr;
				}

				// The installments must be attached before ObterNumeroDaNota, which reads
				// previsao.Parcelas.
				previsao.IncluirParcela(parcelas.Where(x => x.CodigoFornecedor == grupoFornecedor.Key).ToArray());
				previsao.CreateDate = _dataDoServidor.DataAgora();
				previsao.DueDate = parametroDaTransferenciaEmLote.DataDoPagamento;
				previsao.NumeroDaNota = ObterNumeroDaNota(previsao.Parcelas);

				// The payment date is shifted to a business day, while due date and Vencimento
				// reuse the forecast's already adjusted DataVencimento.
				MeioDePagamentoOrdemDePagamentoADisposicao meioDePagamento = new MeioDePagamentoOrdemDePagamentoADisposicao(new ValidadorDeMeioDePagamentoOrdemDePagamentoADisposicao(_todosContratos))
				{
					CodigoDoContrato = previsao.CodigoDoContrato,
					CodigoDoBanco = previsao.CodigoBanco,
					CodigoDaContaDoFornecedor = previsao.CodigoContaDoForn,
					NumeroDaConta = previsao.NumeroDaConta,
					NumeroDaAgencia = previsao.NumeroDaAgencia,
					FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
					DataDePagamento = this._servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(parametroDaTransferenciaEmLote.DataDoPagamento),
					SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
					TotalDoPagamento = previsao.BoeSum,
					TipoDePagamentoBanco = previsao.TipoDePagamentoBanco,
					RestrigirProjeto = parametroDaTransferenciaEmLote.RestringirProjeto,
					Projeto = parametroDaTransferenciaEmLote.Projeto,
					ItemDeFormulario = parametroDaTransferenciaEmLote.ItemDeFormulario,
					DataVencimento = previsao.DataVencimento,
					TipoDePagamentoBancoEnum = previsao.TipoDePagamentoBancoEnum,
					Vencimento = previsao.DataVencimento,
					ConfiguracaoDeBanco = configuracaoDeBanco,
					Contrato = contratoBancario
				};

				if (_parametrosPagamento != null && _parametrosPagamento.SugerirObservacaoDoumentoNaPrevisao)
				{
					var todasAsParcelasComObservacao = parcelas.Where(x => !string.IsNullOrEmpty(x.Observacao));
					// Distinct observations from all installments are joined. Example: "A", "B",
					// "A" gives "A, B".
					var observacao = string.Join(", ", todasAsParcelasComObservacao.GroupBy(x => x.Observacao).Select(x => x.Key));
					previsao.Observacao = observacao;
				}
				// Both validations run before the payment method is linked and the forecast is
				// added to the output list.
				ValidarEPreencherLogParaContratoPadraoFilial(parametroDaTransferenciaEmLote.PagarNoContratoPadraoDaFilial, previsao);

				ValidarParcelasRestringidasPorFilialSeNecessario(previsao);
				previsao.VinculeMeioDePagamento(meioDePagamento);

				listaDePrevisaoDePagamento.Add(previsao);
			}
		}
		/// <summary>
		/// Chooses FormaDePagamentoBanco from the links that match the boleto's payment method,
		/// segment and transfer kind. The three filters are instance fields, so each call
		/// overwrites the values the previous call left in them.
		/// </summary>
		private void ObterFormaDePagamentoBancoTransferenciaEmLote(Boleto boleto)
		{
			IList<IFiltroFormaDePagamentoBancoComMeioDePagamento> filtros = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>
			{
				_filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio,
				_filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento,
				_filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo
			};
			_filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio.MeioDePagamento = boleto.TipoMeioPagamentoEnum;
			_filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento.SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boleto.SegmentoDoBoleto;
			_filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo.TipoDeTransferencia = boleto.TipoTransfEnum;
			// ToDictionary throws if two matching links share the same FormaDePagamentoBanco, and
			// that error reaches the caller.
			var vinculoFormaPagtoBancoMeioPagto = _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
				.ObterPor(filtros.ToArray())
				.ToDictionary(c => Convert.ToInt32(c.FormaDePagamentoBanco), c => c.Codigo);

			var todosOsTiposDeFormasDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco
				  .ObterTodos()
				  .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key))
				  .OrderBy(c => c.Key)
				  .ToList();

			// A savings account paid by transfer switches salary current-account credit to savings
			// credit. In every other case the lowest matching form code is taken.
			if (boleto.TipoContaFornecedor == TipoContaBancariaEnum.ContaPoupanca && boleto.TipoMeioPagamentoEnum == TiposDeMeioPagamento.Transferencia && boleto.FormaDePagamentoBanco == (int)TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario)
			{
				boleto.FormaDePagamentoBanco = Convert.ToInt32(TiposDeFormaDePagamentoBancoEnum.CreditoEmContaPoupança);
			}
			else
				boleto.FormaDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco.FirstOrDefault().Key;
		}
		/// <summary>
		/// Processes each boleto on its own, so a failure does not stop the batch. The return value
		/// holds the installments of every boleto that threw. An empty list means all were
		/// included.
		/// </summary>
		public List<Parcela> GeraBoletoEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null)
		{
			var parcelasNaoProcessadas = new List<Parcela>();
			var acumuladoProgresso = 0;
			foreach (var boleto in listaDePrevisaoDePagamento)
			{
				try
				{
					// The cast requires a MeioDePagamentoBoleto. Any other method type throws and
					// is handled by the catch like any other failure.
					var meioDePagamento = (MeioDePagamentoBoleto)boleto.MeioDePagamento;
					boleto.Contrato = meioDePagamento.Contrato;
					if (boleto.DescontoPorInstrucao)
					{
						// With discount by instruction, the amount comes from the payment method's
						// ValorDoBoleto instead of the summed installments.
						boleto.BoeSum = meioDePagamento.ValorDoBoleto;
					}

					// The conversion must happen before Incluir, which stores the boleto as
					// converted.
					ConverteParaTipoDePagamento(boleto, meioDePagamento);
					Incluir(boleto);
				}
				catch (Exception ex)
				{
					// The error message, without the "Validation failed:" prefix, is written into
					// each installment's Observacao so the caller can show why it was rejected.
					boleto.Parcelas.ForEach(c => c.Observacao = ex.Message.Replace("Validation failed:", "").Trim());
					parcelasNaoProcessadas.AddRange(boleto.Parcelas);
				}
				if (acaoProgresso != null)
				{
					// Progress is reported after every boleto, failed ones included. The
					// post-increment means the first call receives 0.
					acaoProgresso(acumuladoProgresso++);
				}
			}
			return parcelasNaoProcessadas;
		}
	}
}
