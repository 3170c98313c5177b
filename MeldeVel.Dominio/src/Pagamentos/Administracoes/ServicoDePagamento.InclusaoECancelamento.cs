/*
 * Creates payment forecasts (boletos) together with their payables records, and cancels forecasts
 * in bulk. On inclusion, IncluirPagamentoDoSap inserts the payables record, then the payment, then
 * an occurrence, inside one transaction from _controleDeTransacao. Private helpers prepare or
 * check a forecast before that write: PIX fields, observation text, bank payment form, custom
 * validation, partner status, duplicate payments and approval situation. Cancelar validates every
 * forecast first, then in one transaction cancels the external records, marks each payment
 * cancelled and logs occurrences, reporting progress in thirds. Several checks depend on
 * _parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap, in opposite directions.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Builds one licensing entry per distinct branch code, each using the connected company's
        /// database. For example, parcels from branches 1, 1 and 2 give two entries.
        /// </summary>
        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<Parcela> parcelas) => parcelas.GroupBy(p => p.CodigoDaFilial).Select(p => new EmpresaLicenciamento() { CodigoDaFilial = p.Key, BancoDeDados = _empresaDoSapConectada.CompanyDb }).ToList();

        /// <summary>
        /// When the boleto feature flag is set, writes nothing and returns false with boletoId 0.
        /// Otherwise Complete is reached only if the payables insert, the payment insert and the
        /// occurrence all return without throwing.
        /// </summary>
        private bool IncluirPagamentoDoSap(Boleto previsaoPagamento, ContaAPagarBoletoSap contaAPagar, ContratoBancarioDePagamento contrato, Pagamento pagamento, out int boletoId)
        {
            if (_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
            {
                boletoId = 0;
                return false;
            }

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The id returned by the payables insert goes onto both the forecast and the
                // payment, so IncluirPagamento stores the payment under that same key.
                boletoId = _todasContasAPagar.Incluir(contaAPagar, contrato);
                previsaoPagamento.BoeKey = boletoId;

                pagamento.BoletoId = boletoId;
                var pagamentoId = IncluirPagamento(pagamento, true);

                // If the payables insert gave zero or a negative id, the key falls back to the
                // value IncluirPagamento reads back from pagamento.BoletoId after the repository
                // insert.
                if (previsaoPagamento.BoeKey <= 0) previsaoPagamento.BoeKey = pagamentoId;

                // Runs after BoeKey is final, so the occurrence is tied to the key actually
                // stored.
                IncluirOcorreciaNoPagamento(new List<Boleto> { previsaoPagamento });

                transacao.Complete();
                return true;
            }
        }

        /// <summary>
        /// Changes only pagamento.FormaPagtoBanco, never the forecast. All three conditions must
        /// hold: the forecast form is Outros, the bank code is "136", and the agencies differ.
        /// </summary>
        private void AtualizaFormaDePagamentoSeNecessario(Boleto previsaoPagamento, MeioDePagamentoTransferencia meioDePagamentoTransferencia, Pagamento pagamento)
        {
            if (previsaoPagamento.FormaDePagamentoBanco != EnumFormaDePagamentoBancoPadraoConsolidado.Outros.To<int>())
                return;

            if (!meioDePagamentoTransferencia.CodigoDoBanco.Equals("136"))
                return;

            // Compares only the part before the first hyphen, without leading zeros. For example,
            // "0012-3" becomes "12" and matches a contract agency of "012", so nothing changes.
            if (meioDePagamentoTransferencia.NumeroDaAgencia.Split('-')[0].TrimStart('0') == previsaoPagamento.Contrato.Agencia.RemovaSimbolos().TrimStart('0'))
                return;

            pagamento.FormaPagtoBanco = EnumFormaDePagamentoBancoPadraoConsolidado.ChequeMesmaTitularidade.To<int>();
        }

        /// <summary>
        /// Replaces only CRLF pairs. "a\r\nb" becomes "a b", while a lone "\n" is kept.
        /// </summary>
        private void RemoverQuebraDeLinhaObservacao(Boleto previsaoPagamento)
        {
            if (string.IsNullOrEmpty(previsaoPagamento.Observacao))
                return;

            previsaoPagamento.Observacao = previsaoPagamento.Observacao.Replace("\r\n", " ");
        }

        /// <summary>
        /// Skipped unless the parameter is true. Any non-empty message returned by the validation
        /// aborts the process as an exception.
        /// </summary>
        private void ExecutarValidacaoCustomizadaGeracaoPrevisaoPagamentoSeNecessario(Boleto pagamento)
        {
            if (_parametrosPagamento.ExecutarValidacaoGeracaoPrevisaoPagamento == false)
                return;

            // One entry per distinct pair of document type (as int) and internal number. Three
            // parcels of the same document produce a single IdDoDocumento.
            var documentos = pagamento.Parcelas.GroupBy(x => new { TipoDeDocumento = x.TipoDeDocumento.To<int>(), x.NumeroInterno })
                .ToList().Select(g => new IdDoDocumento { TipoDoDocumento = g.Key.TipoDeDocumento, DocumentoId = g.Key.NumeroInterno }).ToList();

            string validacao = _todaValidacaoGeracaoPrevisaoPagamento.ObterValidacaoPrevisaopagamento(documentos);

            if (!string.IsNullOrEmpty(validacao))
                throw new Exception(validacao);
        }


        /// <summary>
        /// For a PIX QR-code means, copies the QR code, TxId and link. For a transfer means, copies
        /// the supplier account type and PIX key. Any other means leaves the forecast untouched.
        /// </summary>
        private void AtualizaDadosDoPixDoMeioDePagamento(Boleto pagamento)
        {
            if (!(pagamento.MeioDePagamento is MeioDePagamentoPixQrCode meioDePagamentoPix))
            {
                if (!(pagamento.MeioDePagamento is MeioDePagamentoTransferencia meioDePagamentoTransferencia))
                    return;

                pagamento.TipoContaFornecedor = meioDePagamentoTransferencia.TipoContaFornecedor;
                pagamento.TipoChavePix = meioDePagamentoTransferencia.TipoChavePix;
                pagamento.ChavePix = meioDePagamentoTransferencia.ChavePix;
                return;
            }

            pagamento.QrCodePix = meioDePagamentoPix.QrCodePix;
            pagamento.TxIdPix = meioDePagamentoPix.TxId;
            pagamento.LinkUrlPix = meioDePagamentoPix.LinkUrlPix;
        }

        /// <summary>
        /// The returned id is read from pagamento.BoletoId after the repository insert, not from
        /// the repository call itself.
        /// </summary>
        private int IncluirPagamento(Pagamento pagamento, bool boletoDoSap)
        {
            ValidarSeParceiroEstaAtivo(pagamento);

            _todosOsPagamento.Incluir(pagamento, boletoDoSap);
            return (int)pagamento.BoletoId;
        }

        /// <summary>
        /// Runs only when the boleto feature flag is set. IncluirPagamentoDoSap returns early in
        /// exactly that case, so this check never runs on that path.
        /// </summary>
        private void ValidarSeParceiroEstaAtivo(Pagamento pagamento)
        {
            if (!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
                return;

            // A partner code that isn't found throws before the inactive check is reached.
            var parceiro = _todosOsParceiros.ObterPor(pagamento.ParceiroCodigo, null) ?? throw new Exception("Parceiro não encontratado!");

            if (!parceiro.Ativo)
                throw new Exception($"Parceiro {parceiro.Codigo} - {parceiro.NomeFantasia} está inativo!");
        }

        /// <summary>
        /// Like ValidarSeParceiroEstaAtivo, this check runs only when the boleto feature flag is
        /// set.
        /// </summary>
        private void ChecarSePagamentoJaExiste(Pagamento pagamento)
        {
            if (!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
                return;

            var filtros = new FiltroDaParcela
            {
                NumeroDoDocumento = pagamento.Parcelas.Select(x => x.DocumentoId).ToList(),
            };

            var parcelas = _servicoDeParcela.ObterPor(filtros);
            pagamento.Parcelas.ForEach(p =>
           {
               // Matches on parcel number, internal document number and document type together.
               // Parcels with no match are skipped.
               var parcela = parcelas.FirstOrDefault(x => x.NumeroDaParcela == p.ParcelaId && x.NumeroInterno == p.DocumentoId && x.CodigoDoTipoDeDocumento == p.TipoDocumento);
               if (parcela is null) return;
               // Throws only when the parcel is already partly paid and this payment exceeds its
               // remaining balance. For example, with a total of 100 and a balance of 40, a
               // payment of 60 throws. With the balance still at 100, even a payment of 150
               // passes.
               if (p.TotalDoPagamento > parcela.SaldoParcela && parcela.SaldoParcela != parcela.TotalAPagar)
                   throw new Exception("Já existe pagamento para a(s) parcela(s) selecionada(s)");
           });
        }

        private void AtualizarSituacaoBoletoParaAguardandoAprovacaoCasoNecessario(ContratoBancarioDePagamento contratoBancario, Boleto pagamento)
        {
            // The situation is reset to Gerado first, so a forecast ends up Gerado whenever the
            // contract's approval type doesn't require approval.
            pagamento.BoletoSituacaoEnum = Boletos.BoletoSituacao.Gerado;

            if (!ValidarTipoAprovacaoPrevisaoPagamento(contratoBancario.TiposDeAprovacoesEnum))
                return;

            // Only the Previsao and PrevisaoOrdem approval types reach this point. An occurrence
            // is logged here, keyed by the forecast's current BoeKey.
            pagamento.BoletoSituacaoEnum = Boletos.BoletoSituacao.AguardandoAprovacao;
            pagamento.ListaDeOcorrenciasDoPagamento.Add(new Ocorrencias.OcorrenciasDoPagamento
            {
                ChaveBoleto = pagamento.BoeKey,
                DataProcesso = DateTime.Now,
                Ocorrencia = "Alteração da Situação para [" + ((Boletos.BoletoSituacao)pagamento.SituacaoDoBoleto).ToString() + "]",
                Origem = (int)Ocorrencias.EnumOrigemOcorrenciaDoPagamento.AlteracaoDeSituacaoDePagamento,
                UsuarioProcesso = ObterUsuarioDoProcesso(),
            });
        }

        private bool ValidarTipoAprovacaoPrevisaoPagamento(TiposDeAprovacoesEnum tipoProcessoAprovacao) => tipoProcessoAprovacao == TiposDeAprovacoesEnum.Previsao || tipoProcessoAprovacao == TiposDeAprovacoesEnum.PrevisaoOrdem;

        private ContaAPagarBoletoSap ObtemContasAPagarAPartirDoPagamento(Boleto pagamento, ContratoBancarioDePagamento contrato)
        {
            // First() throws on a forecast with no parcels. Branch, due date and supplier defaults
            // come from the first parcel, and the invoice numbers from all parcels are stamped
            // onto it.
            var parcela = pagamento.Parcelas.First();
            parcela.NumeroDasNotas = ObterNumeroDaNota(pagamento.Parcelas);

            // Payment form lookup order: the contract's form for this means, then the generic link
            // for the means type, and if neither exists, an exception naming the means.
            FormaDePagamentoDoContratoDePagamento formaDePagamentoDoContrato = _todasAsFormasDePagamentoDoContratoDePagamento
                .ObterPorContrato(pagamento.CodigoDoContrato)
                .FirstOrDefault(x => x.MeioDePagamento == pagamento.TipoMeioPagamento);

            var formaDePgt = formaDePagamentoDoContrato?.FormaDePagamento;

            if (formaDePagamentoDoContrato is null)
            {
                var formaDeBoleto = _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto.ObterPorMeioDePgto(pagamento.TipoMeioPagamentoEnum);
                formaDePgt = formaDeBoleto?.FormaDePagamento;
            }

            if (formaDePgt == null)
            {
                var meioDePgt = _todosOsTiposDeMeioDePgto.ObterPeloCodigo(pagamento.TipoMeioPagamento)?.Descricao;
                throw new Exception("Não foi encontrada forma de pagamento configurada para o meio de pagamento[" + meioDePgt + "] ");
            }

            // Uses the contract template if it is non-blank; otherwise builds " NF 123 - X" from
            // the note number and supplier name. The result still passes through
            // ObterObservacaoDiario.
            var observacao = !string.IsNullOrEmpty(contrato.TemplateObservacaoDiario?.Trim()) ? contrato.TemplateObservacaoDiario :
                             string.Format(" NF {0} - {1}", parcela.NumeroNota, parcela.NomeFornecedor);

            var observacaoDiario = ObterObservacaoDiario(parcela, observacao);

            return new ContaAPagarBoletoSap
            {
                CodigoDaFilial = parcela.CodigoDaFilial,
                FormaDePagamentoDoBoleto = formaDePgt,
                DataDeVencimentoDoBoleto = parcela.DataVencimento,
                ValorTotalDoBoleto = pagamento.BoeSum,
                CodigoDoParceiro = pagamento.CardCode ?? parcela.CodigoFornecedor,
                DataDeLancamento = pagamento.CreateDate,
                DataDoDocumento = pagamento.PmntDate,
                DataDeVencimento = pagamento.DueDate,
                ObervacoesDoDiario = observacaoDiario,
                Parcelas = pagamento.Parcelas,
                Pagamento = pagamento,
                NomeDoParceiro = pagamento.CardName ?? parcela.NomeFornecedor,
                Observacoes = pagamento.Observacao,
            };
        }

        /// <summary>
        /// Progress adds Count/3 with integer division at each of three steps. Ten forecasts reach
        /// 9, not 10, and fewer than three leave progress at 0.
        /// </summary>
        public void Cancelar(List<Boleto> listaDePagamento, Action<ProgressoServicoPagamento> acaoProgresso = null)
        {
            List<ContaAPagarBoletoSap> boletosParaCancelarSap = new List<ContaAPagarBoletoSap>();
            List<Boleto> boletosParaCancelarTortaria = new List<Boleto>();
            ProgressoServicoPagamento progressoServicoPagamento = new ProgressoServicoPagamento
            {
                QuantidadeProgresso = listaDePagamento.Count,
                Mensagem = "[TortaRia] Validando Situação dos Boletos Aguarde...",
            };

            acaoProgresso?.Invoke(progressoServicoPagamento);

            // Contracts are loaded once for all codes. contratoGrupo is null for a code that isn't
            // found.
            var contratos = _todosContratos.ObterPor(listaDePagamento.Select(c => c.CodigoDoContrato).ToArray());

            foreach (var grupoContrato in listaDePagamento.GroupBy(p => p.CodigoDoContrato))
            {
                var contratoGrupo = contratos.FirstOrDefault(f => f.Codigo == grupoContrato.Key);
                foreach (var previsao in listaDePagamento.Where(c => c.CodigoDoContrato == grupoContrato.Key))
                {
                    // Every forecast is validated before the transaction opens, so an invalid
                    // status stops the run before anything is written.
                    ValidaStatusNoCancelamentoBoleto(previsao);

                    // Forecasts already cancelled are skipped for the external cancellation, but
                    // every forecast still gets its local situation set to cancelled.
                    if (previsao.BoeStatusEnum != BoletoStatus.Cancelado)
                        boletosParaCancelarSap.Add(new ContaAPagarBoletoSap
                        {
                            CodigoDoBoleto = previsao.BoeNum,
                            DataDeLancamento = previsao.PmntDate,
                            DataDeVencimento = previsao.DueDate,
                            Contrato = contratoGrupo,
                            Pagamento = previsao,
                        });

                    boletosParaCancelarTortaria.Add(AlteraSituacaoParaBoletoCancelado(previsao));
                }
            }

            progressoServicoPagamento.Progresso += (listaDePagamento.Count / 3);
            acaoProgresso?.Invoke(progressoServicoPagamento);

            using (var transacao = _controleDeTransacao.Crie())
            {

                progressoServicoPagamento.Mensagem = "[TortaRia] Cancelando Pagamentos Aguarde...";
                acaoProgresso?.Invoke(progressoServicoPagamento);

                // External cancellation, situation update and occurrences share one transaction,
                // completed only after all three.
                if (boletosParaCancelarSap.Any())
                    CancelarPagamentos(boletosParaCancelarSap);

                progressoServicoPagamento.Progresso += (listaDePagamento.Count / 3);
                acaoProgresso?.Invoke(progressoServicoPagamento);

                progressoServicoPagamento.Mensagem = "[TortaRia] Alterando Situação dos Pagamentos Aguarde...";
                acaoProgresso?.Invoke(progressoServicoPagamento);

                // Each Pagamento carries only the key, the cancelled status and the cancelled
                // situation that AtualizarSituacao needs.
                var listaPagamento = boletosParaCancelarTortaria.Select(boleto => new Pagamento
                {
                    BoletoId = boleto.BoeKey,
                    StatusId = BoletoStatus.Cancelado.To<int>(),
                    BoletoSituacao = BoletoSituacao.Cancelado,
                }).ToList();

                _todosOsPagamento.AtualizarSituacao(listaPagamento);
                IncluirOcorreciaNoPagamento(boletosParaCancelarTortaria);

                progressoServicoPagamento.Progresso += (listaDePagamento.Count / 3);
                acaoProgresso?.Invoke(progressoServicoPagamento);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Maps each forecast through the single-item overload, keeping the order. An empty list
        /// yields an empty list.
        /// </summary>
        private List<Pagamento> ObterPagamento(List<Boleto> listaDeBoleto)
        {
            List<Pagamento> pagamentos = new List<Pagamento>();
            listaDeBoleto.ForEach(previsao =>
            {
                Pagamento pagamento = ObterPagamento(previsao);
                pagamentos.Add(pagamento);
            });
            return pagamentos;
        }
    }
}
