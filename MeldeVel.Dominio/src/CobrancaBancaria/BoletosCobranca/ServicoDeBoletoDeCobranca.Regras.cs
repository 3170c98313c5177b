/*
 * Builds and records billing slips (boletos) from documents or installments and the bank contract
 * that issues them. The Preencher methods set the currency, amount, discount and net value on a
 * slip. The Valida and Obter methods check that the company, partner and payment form belong to
 * the document or contract. IncluirBoleto then either computes the slip through the bank account
 * or takes the OutrosRecebiveis branch. Both routes end in SalvarBoleto, which writes the slip in
 * a transaction, then history is written and, for service calls, the source documents are marked.
 * Contract state (ProximoNossoNumero) is written back before each save.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MeldeVel.Dominio;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Infra.Tipos;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using System.Security.Cryptography;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
	public partial class ServicoDeBoletoDeCobranca
	{
		private static void PreencherValoresDeMoeda(DocumentoOuParcela documentoOuParcela,
			ContratoBancario contrato,
			DetalheDaEmpresa detalhesDaEmpresa,
			BoletoDeCobranca boletoDeCobranca)
		{
			// The currency comes from the document first and falls back to the contract symbol
			// when it is null or only whitespace.
			boletoDeCobranca.MoedaDoBoleto = documentoOuParcela.MoedaCodigo;

			if (string.IsNullOrEmpty(boletoDeCobranca.MoedaDoBoleto?.Trim()))
			{
				boletoDeCobranca.MoedaDoBoleto = contrato.SimboloDaMoeda;
			}

			var moedaCorrente = detalhesDaEmpresa.MoedaCorrente;

			// A slip is foreign only when the contract allows foreign slips and the code differs
			// from the company's current currency. The comparison is exact, so a case or spacing
			// difference counts as a different currency. Example: document "USD", company currency
			// differs, flag on → foreign.
			boletoDeCobranca.MoedaEstrangeira = contrato.PermtirGerarBoletoEmMoedaExtrangeira &&
				boletoDeCobranca.MoedaDoBoleto != moedaCorrente;

			// A domestic slip always uses the contract symbol at a rate of 1. For a foreign slip
			// this method leaves TaxaMoeda untouched.
			if (!boletoDeCobranca.MoedaEstrangeira)
			{
				boletoDeCobranca.MoedaDoBoleto = contrato.SimboloDaMoeda;
				boletoDeCobranca.TaxaMoeda = 1;
			}
		}

		private void PreencherValoresDoBoleto(DocumentoOuParcela documentoOuParcela,
			decimal descontoDoBoleto,
			decimal multaDoBoleto,
			decimal jurosDoBoleto,
			DateTime dataDeVencimento,
			ContratoBancario contrato,
			EmpresaLocal empresaDoDocumento,
			ParcelaDoDocumentoDoSap parcela,
			BoletoDeCobranca boletoDeCobranca, 
			Boolean ehUltimaParcela)
		{
			// ValorDocumento and ValorDaParcela start from the same value. Only ValorDocumento is
			// later reduced by the discount, so ValorDaParcela keeps the gross amount.
			boletoDeCobranca.ValorDocumento =
				boletoDeCobranca.ValorDaParcela = ObterValorDaParcela(documentoOuParcela,
					parcela,
					boletoDeCobranca.MoedaEstrangeira,
					ehUltimaParcela);

			// DefinirJurosEMultaSeExistir is the left operand of ||, so it always runs and applies
			// interest and fine first. The discount is recomputed when that call returns false, or
			// when the contract's discount mode asks for a percentage at generation.
			if (!DefinirJurosEMultaSeExistir(
					empresaDoDocumento,
					boletoDeCobranca,
					contrato,
					documentoOuParcela,
					parcela,
					jurosDoBoleto,
					multaDoBoleto,
					dataDeVencimento) ||
				contrato.ModalidadeDeDescontoEnum.EhInformarPercentualNaGeracaoDoBoleto()
			)
			{
				// The discount is value times percent over 100, rounded to 2 places with
				// decimal.Round's default to-even rule. Example: 1000 × 2.5 / 100 = 25.00.
				boletoDeCobranca.DescontoFinanceiro =
					decimal.Round(
						boletoDeCobranca.ValorDocumento *
						(ObterPercentualDeDesconto(empresaDoDocumento, contrato, documentoOuParcela, parcela, descontoDoBoleto) /
							100), 2);
			}

			// The subtraction runs in every case. When the branch above is skipped, whatever
			// DescontoFinanceiro already holds is subtracted. Example: 1000 − 25.00 = 975.00.
			boletoDeCobranca.ValorDocumento -= boletoDeCobranca.DescontoFinanceiro;
		}

		private List<DocumentoDoSap> ObterDocumentosDoSap(List<DocumentoOuParcela> documentosOuParcela,
			EmpresaLocal empresaDoDocumento)
		{
			var documentosDoSap = new List<DocumentoDoSap>();
			var tiposNaoDocumentosSap = new List<TipoDeDocumentoDeBoletoEnum>
			{
				TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
				TipoDeDocumentoDeBoletoEnum.BoletoAvulso
			};

			// Manual journal entries and standalone slips are excluded, so only the remaining
			// types are looked up through _todosOsDocumentosDoSap.
			var tiposDeDocumentoOuParcela = documentosOuParcela.Where(x => !tiposNaoDocumentosSap.Contains(x.TipoDeDocumentoEnum)).ToList();

			var idsDocumentosDoSap = tiposDeDocumentoOuParcela
				.Select(parcela => new IdDoDocumento
				{
					DocumentoId = parcela.DocumentoId,
					TipoDoDocumento = (int)parcela.TipoDeDocumentoEnum
				})
				.ToArray();

			// The repository is queried only when at least one id remains; otherwise an empty list
			// is returned. Duplicate ids are passed as they are.
			if (idsDocumentosDoSap.Any())
			{
				documentosDoSap = _todosOsDocumentosDoSap.ObterPor(empresaDoDocumento, idsDocumentosDoSap);
			}

			return documentosDoSap;
		}

        private void ValidaParceiroNotaParaGeracaoDeBoleto(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaDoDocumento, BoletoDeCobranca boletoDeCobranca, ParcelaDoDocumentoDoSap parcela, List<DocumentoDoSap> listaDeDocumentosDoSap)
        {
	        var tiposNaoDocumentosSap = new List<TipoDeDocumentoDeBoletoEnum>
	        {
		        TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
		        TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente
	        };

	        // The partner check applies only to outgoing invoices and customer advances; every
	        // other type returns without validation.
	        if (!tiposNaoDocumentosSap.Contains(documentoOuParcela.TipoDeDocumentoEnum))
		        return;

			// The match uses the slip's DocumentoId and TipoDoObjetoDoSap. When nothing matches, a
			// new DocumentoDoSap is compared instead of skipping the check.
			var documentoSap = listaDeDocumentosDoSap.FirstOrDefault(x =>
				                   x.DocumentoId == boletoDeCobranca.DocumentoId &&
				                   x.DocumentoTipo == boletoDeCobranca.TipoDoObjetoDoSap) ??
			                   new DocumentoDoSap();

             // The slip passes if its trimmed partner code equals the document's trimmed partner
             // code or the document's ConsolidadorCodigo. Only the second comparison leaves the
             // document side untrimmed.
             if (documentoSap.ParceiroCodigo?.Trim() != boletoDeCobranca.ParceiroCodigo?.Trim()
                && documentoSap.ConsolidadorCodigo != boletoDeCobranca.ParceiroCodigo?.Trim())
             {
                  throw new Exception($"Erro: Parceiro [{boletoDeCobranca.ParceiroCodigo?.Trim()} - {boletoDeCobranca.ParceiroNome}] do boleto, diferente do parceiro do documento [{documentoSap.ParceiroCodigo?.Trim()} - {documentoSap.ParceiroNome}] " +
                      $"de DocEntry [{documentoSap.DocumentoId}] Tipo [{documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], " +
                      $"parcela [{parcela.InstlmntID}] da Empresa de Banco de dados [{empresaDoDocumento.BancoDeDados}] !");
             }
		}

		private string ObterQueryNfseDocumetoSap(EmpresaLocal empresaDoDocumento,
			DocumentoOuParcela documentoOuParcela, ContratoBancario contrato)
		{
			var tiposNaoDocumentosSap = new List<TipoDeDocumentoDeBoletoEnum>
			{
				TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
				TipoDeDocumentoDeBoletoEnum.BoletoAvulso
			};

			// A null contract gives null == false, which is false, so it does not return here.
			// Only an explicit false flag or a manual/standalone type yields null.
			if (contrato?.GravarQueryNfseNoBoleto == false || tiposNaoDocumentosSap.Contains(documentoOuParcela.TipoDeDocumentoEnum))
				return null;
			
			var campoQueryPrint = "U_TX_QueryPrint";

			// Only the U_TX_QueryPrint user field is requested for the one document, and its value
			// is returned as text.
			var documentoSap = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(empresaDoDocumento,
				new IdDoDocumento
				{
					DocumentoId = documentoOuParcela.DocumentoId,
					TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum
				}, campoQueryPrint);

			return documentoSap.CamposDeUsuario.FirstOrDefault(c => c.Key == campoQueryPrint).Value?.ToString();

		}

		private static void ValidaSeAEmpresaDoDocumentoEstaNoContrato(DocumentoOuParcela documentoOuParcela, ContratoBancario contrato, EmpresaLocal empresaDoDocumento)
		{
			// The allowed set is the contract's main EmpresaId plus the code of each company
			// linked in contrato.Empresas. The document's company must be one of them, or the
			// generation is refused.
			var empresaEstaNoContrato = new List<int>{contrato.EmpresaId};
			empresaEstaNoContrato.AddRange(contrato.Empresas.Select(x => x.EmpresaCodigo).ToList());
			
			if (!empresaEstaNoContrato.Contains(empresaDoDocumento.Codigo))
			{
				throw new System.Exception(
					$"A empresa [{empresaDoDocumento.Codigo} - {empresaDoDocumento.NomeDaEmpresa}] do documento " +
					$"de DocEntry [{documentoOuParcela.DocumentoId}] não está vinculada no contrato [{contrato.Codigo} - {contrato.Descricao}], " +
					$"para a geração do Boleto!");
			}
		}

		private ContratoBancario ObterContratoPelaFormaDePagamentoDaParcela(EmpresaLocal empresaLocal, ParcelaDoDocumentoDoSap parcela, ContratoBancario contrato, List<ContratoBancario> contratoBancarios)
		{
			var formaDePagamento = parcela?.FormaDePagamento?.Trim();
			
			// A null installment or a blank payment form keeps the contract passed in.
			if (string.IsNullOrEmpty(formaDePagamento))
				return contrato;

			// The first contract with the installment's payment form, owned by or linked to the
			// company, is chosen. The installment value is compared untrimmed, and null is
			// returned when none matches, not the original contract.
			var contratoPelaFormaDePagamento = contratoBancarios.FirstOrDefault(x =>
				x.FormaDePagamento == parcela.FormaDePagamento &&
				(x.EmpresaId == empresaLocal.Codigo ||
				x.Empresas.Any(e => e.EmpresaCodigo == empresaLocal.Codigo)));

			return contratoPelaFormaDePagamento;
		}

		private void IncluirBoleto(BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, ContratoBancario contrato)
		{
			VerificaSeExisteParcelaParaOBoleto(boletoDeCobranca);
            
                // A zero modality takes the contract's ModalidadeId before the collection type is
                // derived from ModalidadeEnum.
                if (boletoDeCobranca.ModalidadeEnum == 0)
                    boletoDeCobranca.ModalidadeId = contrato.ModalidadeId;

                boletoDeCobranca.TipoCobrancaEnum = ObterTipoCobranca(boletoDeCobranca.ModalidadeEnum);
                try
                {
                    ValidaDataDeVencimento(boletoDeCobranca.DataVencimento, contrato);
                }
				catch (DataDeVencimentoNaoPermitidaException)
				{
					// The date exception is rethrown as a message naming the contract's minimum
					// days, the contract, serial, installment and due date.
					throw new Exception($"{string.Format("O vencimento do Boleto deve ser Superior a {0} dia(s) da data atual", contrato.DiasMinimoParaVencimento)}" +
					$"\nContrato : {contrato.Codigo}-{contrato.Descricao}.\nSerial do Documento : {boletoDeCobranca.SerialDaNf} \n" +
					$"Parcela : {boletoDeCobranca.ParcelaId}\n" +
					$"Data de Vencimento do Boleto: {boletoDeCobranca.DataVencimento:dd/MM/yyyy}");
				}

                // OutrosRecebiveis skips bank calculation entirely and gets its own numbering in
                // IncluirOutrosRecebiveis.
                if (boletoDeCobranca.TipoCobrancaEnum == TipoCobrancaEnum.OutrosRecebiveis)
                {
                    IncluirOutrosRecebiveis(boletoDeCobranca, empresaLocal, contrato);
                }
                else
                {
                   // A generation needs no images, as the new attempt after a repeated number (ValidaNossoNumeroParaGeracaoBoleto) asks.
                   var contaCorrente = ObterContaCorrente(contrato, boletoDeCobranca.ModalidadeId, ehGeracao: true);

                   // One slip is passed in, so CalcularBoleto fills one collection document, and
                   // its line, number and issuer are copied back onto the slip.
                   var documentoCobranca = ObterDocumentosDeCobranca(contrato, contaCorrente, new List<BoletoDeCobranca> { boletoDeCobranca }, empresaLocal).ToList();

                   contaCorrente.CalcularBoleto(documentoCobranca);

                   var documentoDeCobranca = documentoCobranca.FirstOrDefault();

					if (documentoDeCobranca == null)
						throw new Exception($"Impossivel obter o documento de cobrança para o boleto da Nota Fiscal de DocEntry [{boletoDeCobranca.DocumentoId}]");

					boletoDeCobranca.LinhaDigitavel = documentoDeCobranca.LinhaDigitavel;
                  		boletoDeCobranca.NossoNumero = documentoDeCobranca.NossoNumero.RemovaSimbolos();
					boletoDeCobranca.BoletoGeradoPor = documentoDeCobranca.BancoEmiteBoleto ? (int)BoletoGeradoPorEnum.Banco : (int)BoletoGeradoPorEnum.Empresa;

					// The document is passed by ref, so this validation may replace it after a
					// repeated number.
					ValidaNossoNumeroParaGeracaoBoleto(boletoDeCobranca, contrato, contaCorrente, ref documentoDeCobranca, empresaLocal);
					
					if (_servicoDeContratoBancario.EhSantander(contaCorrente.Banco) &&
						_servicoDeContratoBancario.EhCnab400(contrato.LayoutDeRemessa))
					{
						// For EhSantander with CNAB 400, the account's last number is converted to
						// an integer, so leading zeros are dropped. More than 7 digits throws.
						// Example: 9999999 passes, 10000000 throws.
						if (contaCorrente.UltimoNossoNumero.To<int>().ToString().Length > 7)
						{
							throw new Exception($"Erro: Faixa limite para Nosso Numero [{contaCorrente.UltimoNossoNumero}] " +
							$"para o banco [{contaCorrente.Banco} - {contaCorrente.BancoNome}] no Layoute [{contrato.LayoutDeRemessa}] atingida!");
						}
					}
				
					// The contract counter must be set before SalvarBoleto, because SalvarBoleto
					// persists it. For Pix the counter is not advanced and the slip's number
					// doubles as TxIdPix.
					if (contrato.ModalidadeEnum != ModalidadeDeBoletoEnum.Pix)
					{
						contrato.ProximoNossoNumero = contaCorrente.UltimoNossoNumero.RemovaSimbolos();
					}
					else
					{
						boletoDeCobranca.TxIdPix = boletoDeCobranca.NossoNumero;
					}
							
					SalvarBoleto(boletoDeCobranca, contrato, empresaLocal);
					GerarHistoricoBoleto(new List<BoletoDeCobranca> {boletoDeCobranca});
					AtualizarDocumentoComoBoletoGeradoPeloServico(empresaLocal, boletoDeCobranca);

					// Success is also reported through LogDeErroServico, only when a handler is
					// attached.
					LogDeErroServico?.Invoke($"Boleto(s) do documento DocEntry[{boletoDeCobranca.DocumentoId}], Parcela [{boletoDeCobranca.ParcelaId}] - Empresa [{empresaLocal.NomeDaEmpresa}], Parceiro [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}], gerado(s) com sucesso ...", null);
                }
		}

		private void IncluirOutrosRecebiveis(BoletoDeCobranca boletoDeCobranca, EmpresaLocal empresaLocal, ContratoBancario contrato)
		{
            // A 32-character GUID number lets the row be saved, and it is overwritten inside the
            // same transaction by the padded control number.
            boletoDeCobranca.NossoNumero = Guid.NewGuid().ToString("N");
			boletoDeCobranca.LinhaDigitavel = String.Empty;
			boletoDeCobranca.BoletoGeradoPor = (int)BoletoGeradoPorEnum.Empresa;

            // Saving and renumbering share one transaction. AtribuirNumeroDeControleAoNossoNumero
            // needs the NumeroDeControle that SalvarBoleto sets from the new id.
            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                SalvarBoleto(boletoDeCobranca, contrato, empresaLocal);
                AtribuirNumeroDeControleAoNossoNumero(boletoDeCobranca);

                controleTransacao.Complete();
            }

            GerarHistoricoBoleto(new List<BoletoDeCobranca> { boletoDeCobranca }, mensagem: "Geração do título Outros Recebíveis");
            AtualizarDocumentoComoBoletoGeradoPeloServico(empresaLocal, boletoDeCobranca);

			LogDeErroServico?.Invoke($"Título Outros Recebíveis do documento DocEntry[{boletoDeCobranca.DocumentoId}], Parcela [{boletoDeCobranca.ParcelaId}] - Empresa [{empresaLocal.NomeDaEmpresa}], Parceiro [{boletoDeCobranca.ParceiroCodigo} - {boletoDeCobranca.ParceiroNome}], gerado com sucesso ...", null);
        }

        private void AtribuirNumeroDeControleAoNossoNumero(BoletoDeCobranca boletoDeCobranca)
        {
            // The control number is left-padded to 12 zeros, for example id 4521 gives
            // "000000004521". PadLeft never truncates, so longer ids keep their length.
            boletoDeCobranca.NossoNumero = boletoDeCobranca.NumeroDeControle.PadLeft(12, '0');
            _todosOsBoletosDeCobranca.Atualizar(new List<BoletoDeCobranca> { boletoDeCobranca });
        }

        private TipoCobrancaEnum ObterTipoCobranca(ModalidadeDeBoletoEnum modalidadeEnum)
        {
	        // Four modalities map to their own collection type; every other value, including zero,
	        // becomes Boleto.
	        switch (modalidadeEnum)
	        {
		        case ModalidadeDeBoletoEnum.Pix:
			        return TipoCobrancaEnum.Pix;
		        case ModalidadeDeBoletoEnum.GestaoDeComissaoAPagar:
			        return TipoCobrancaEnum.GestaoDeComissaoAPagar;
		        case ModalidadeDeBoletoEnum.GestaoDeComissaoAReceber:
			        return TipoCobrancaEnum.GestaoDeComissaoAReceber;
		        case ModalidadeDeBoletoEnum.OutrosRecebiveis:
					return TipoCobrancaEnum.OutrosRecebiveis;
		        default:
			        return TipoCobrancaEnum.Boleto;
	        }
        }

		private void AtualizarProximoNossoNumeroDoContrato(BoletoDeCobranca boletoDeCobranca
			, ContratoBancario contrato)
		{
			// OutrosRecebiveis never uses the contract's number sequence, so the contract is not
			// written for it.
			if(boletoDeCobranca.TipoCobrancaEnum == TipoCobrancaEnum.OutrosRecebiveis)
				return;

			using (var controleTransacao = _controleDeTransacao.Crie())
			{
				_servicoDeContratoBancario.AtualizarProximoNossoNumero(contrato);
				controleTransacao.Complete();
			}
		}

		private void SalvarBoleto(BoletoDeCobranca boletoDeCobranca,
			ContratoBancario contrato,
			EmpresaLocal empresaLocal)
		{
			// Status and local generation time are set on the object before the existence check,
			// so a rejected slip keeps them in memory.
			boletoDeCobranca.StatusEnum = StatusDeBoletoEnum.Gerado;
			boletoDeCobranca.DataGeracaoBoleto = DateTime.Now;
			// The contract update runs and commits in its own transaction before the duplicate
			// check and the insert.
			AtualizarProximoNossoNumeroDoContrato(boletoDeCobranca, contrato);
			
			// A slip that is not cancelled for the same installment and document blocks the insert
			// with an exception.
			if (ExisteBoletoNaoCancelado(empresaLocal, boletoDeCobranca))
			{
				throw new Exception($"Boleto existente para a parcela [{boletoDeCobranca.ParcelaId}] do documento [{boletoDeCobranca.DocumentoId}] da empresa [{boletoDeCobranca.EmpresaId}]".Fmt());
			}

			using (var controleTransacao = _controleDeTransacao.Crie())
			{
				// The generated id is copied onto every grouped installment before they are
				// inserted, and it becomes both NumeroDeControle and Codigo. Later steps such as
				// ObterBoletosComIdsDocumento depend on Codigo being set here.
				var boletoId = _todosOsBoletosDeCobranca.Incluir(boletoDeCobranca);

				if (boletoDeCobranca.Parcelas.Any())
				{
					boletoDeCobranca.Parcelas.ForEach(p => { p.BoletoId = boletoId;});
					_todosOsBoletoDeCobrancaParcela.Incluir(boletoDeCobranca.Parcelas);
				}

				boletoDeCobranca.NumeroDeControle = boletoId.ToString();

				boletoDeCobranca.Codigo = boletoId;

				controleTransacao.Complete();
			}
		}

		private void AtualizarDocumentoComoBoletoGeradoPeloServico(EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca)
        {
			var tiposNaoDocumentosSap = new List<TipoDeDocumentoDeBoletoEnum>
			{
				TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
				TipoDeDocumentoDeBoletoEnum.BoletoAvulso
			};

			// Documents are marked only when the call comes from the service, and never for manual
			// or standalone slip types.
			if (!ChamadoPeloServico || tiposNaoDocumentosSap.Contains(boletoDeCobranca.TipoDeDocumentoEnum)) 
				return;
			
			var idsDoDocumentDoBoleto = ObterIdsDoDocumentDoBoleto(new List<BoletoDeCobranca>{ boletoDeCobranca });
			_todosOsDocumentosDoSap.AtualizarComoBoletoGeradoPeloServico(empresaLocal, idsDoDocumentDoBoleto);
		}

		private static List<IdDoDocumento> ObterIdsDoDocumentDoBoleto(List<BoletoDeCobranca> boletosDeCobranca)
		{
			var idsDoDocumento = new List<IdDoDocumento>();
			
			foreach (var boleto in boletosDeCobranca)
			{
				// A grouped slip contributes one id per installment; an ungrouped slip contributes
				// its own document. Repeated ids are kept.
				if (boleto.Parcelas.Any())
				{
					idsDoDocumento.AddRange(boleto.Parcelas.Select(p => new IdDoDocumento
					{
						DocumentoId = p.DocumentoId,
						TipoDoDocumento = p.TipoDocumento
					}).ToList());
				}
				else
				{
					idsDoDocumento.Add(new IdDoDocumento
					{
						DocumentoId = boleto.DocumentoId,
						TipoDoDocumento = boleto.TipoDeDocumento
					});
				}
			}

			return idsDoDocumento;
		}

		private Dictionary<int, List<IdDoDocumento>> ObterBoletosComIdsDocumento(List<BoletoDeCobranca> boletosDeCobranca)
		{
			var boletoIdsDocumento = new Dictionary<int, List<IdDoDocumento>>();

			foreach (var boleto in boletosDeCobranca)
			{
				var idsDoDocumento = new List<IdDoDocumento>();
				
				if (boleto.Parcelas.Any())
				{
					idsDoDocumento.AddRange(boleto.Parcelas.Select(p => new IdDoDocumento
					{
						DocumentoId = p.DocumentoId,
						TipoDoDocumento = p.TipoDocumento
					}).ToList());
				}
				else
				{
					idsDoDocumento.Add(new IdDoDocumento
					{
						DocumentoId = boleto.DocumentoId,
						TipoDoDocumento = boleto.TipoDeDocumento
					});
				}
				// The key is the slip's Codigo, so slips must be saved first. Two slips with the
				// same Codigo make Dictionary.Add throw an ArgumentException.
				boletoIdsDocumento.Add(boleto.Codigo, idsDoDocumento);
			}

			return boletoIdsDocumento;
		}
    }
}
