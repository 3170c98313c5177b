/*
 * Prepares boletos and their DocumentoCobranca before printing, remessa generation or email
 * sending, with each step gated by service flags (EhRecalculo, EhRemessa,
 * ChamadoPeloServicoDeEnvioDeEmail) and by contract settings. The steps cover several jobs:
 * recomputing late fine and interest, adding an abatement message, adding bank-specific fields,
 * loading client-in-bank identifications from document user fields, and rendering contract text
 * templates with opening and closing observations. Most methods change the objects they receive in
 * place instead of returning values, so later formatting reads what these steps wrote. Data comes
 * from the injected repositories (_todosOsDocumentosDoSap, _todosOsBoletoDeCobrancaParcela and
 * others). The email validation step also writes an error state back to the boleto repository.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Tipos;
using Parceiro = MeldeVel.Dominio.Parceiros.Parceiro;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Recomputes fine and interest only when printing, when the contract enables updating
        /// overdue boletos with fine or interest messages, and when the boleto is still
        /// collectable. Worked example: ValorDocumento 1000, a percentage fine of 2% and 3% monthly
        /// interest, 10 days late: the fine is 1000*2/100 = 20, the interest is 3/30/100*1000*10 =
        /// 10, so ValorMoraMulta = 30 and ValorCobrado = 1030.
        /// </summary>
        private void AtualizarJurosMultaBoletoVencidoSeNecessario(bool ehImpressao, DocumentoCobranca documentoDeCobranca, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca)
        {
            // Each guard returns before anything is changed, so DataVencimento is reset to today
            // only when every condition passes.
            if (!ehImpressao)
                return;

            if (!contrato.AtualizarBoletoVencidoJuroMulta)
                return;

            if (!contrato.MensagemDeJuros && !contrato.MensagemDeMulta)
                return;

            // Only these statuses are recalculated; boletos in any other status print with their
            // stored values.
            var listDosStatus = new List<StatusDeBoletoEnum>
            {
                StatusDeBoletoEnum.Aberto,
                StatusDeBoletoEnum.Rejeitado,
                StatusDeBoletoEnum.Remessa,
                StatusDeBoletoEnum.EmNegociacao
            };

            if (!listDosStatus.Contains(boletoDeCobranca.StatusEnum))
                return;

            //Buscando a data de vecimento do título
            var dataMulta = documentoDeCobranca.DataVencimento.AddDays(contrato.AplicarMultaAposDiaDoVencimento);
            // The fine and interest start dates are the due date shifted by each contract offset,
            // e.g. due on the 10th with an offset of 1 gives the 11th.
            var dataJuros = documentoDeCobranca.DataVencimento.AddDays(contrato.AplicarJurosAposDiaDoVencimento);

            //Se as datas de multa e juros ainda não chegaram, não há o que atualizar
            if (dataMulta > DateTime.Today && dataJuros > DateTime.Today)
                return;


            // Fine and interest both add into this total, which later replaces ValorMoraMulta as a
            // whole.
            var valorJurosMultaCalculado = 0m;

            //Caso exista na lista de documentos mensagens com tipo de Multa
            var mensagemMulta = documentoDeCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);

            // The fine applies only when the next business day after the fine date is strictly
            // before today. It is a percentage of ValorDocumento when the instruction code equals
            // TipoMultaEnum.Percentual, otherwise the fixed Valor. Only the first fine message is
            // used.
            var dataDeVencimentoUtilMulta = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(dataMulta);
            //Se a data de vencimento útil da multa for menor que a data atual
            if (mensagemMulta != null && dataDeVencimentoUtilMulta < DateTime.Today)
            {
                //Se a mensagem for do tipo de multa percentual
                valorJurosMultaCalculado += mensagemMulta.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>()
                    ? (documentoDeCobranca.ValorDocumento * mensagemMulta.Percentual) / 100
                    : mensagemMulta.Valor;
            }


            var mensagemJuros = documentoDeCobranca.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);

            // The interest date is moved to a business day in the same way as the fine date, and
            // interest is added only once that day is past.
            var dataDeVencimentoUtilJuros = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(dataJuros);
            //Caso exista na lista de documentos mensagens com tipo de MoraJuros
            if (mensagemJuros != null && dataDeVencimentoUtilJuros < DateTime.Today)
            {
                // With an offset of exactly 1, counting starts one day earlier, so the first late
                // day is included: due on the 10th, interest date the 11th, counting from the
                // 10th, today the 15th gives 5 days. With any other offset, counting starts at the
                // interest date itself.
                var dataDeVencimentoMulta = contrato.AplicarJurosAposDiaDoVencimento == 1m
                    ? dataJuros.AddDays(-1)
                    : dataJuros;

                //Quantidade de dias de atraso, para aplicação de Juros
                var diasAtraso = (DateTime.Today - dataDeVencimentoMulta).TotalDays.To<int>();
                const int diasPorMes = 30;
                // There are three branches. A TaxaMensal code spreads the monthly percentage over
                // 30 days against ValorDocumento. Any other code uses Valor as a daily amount,
                // unless the contract uses a monthly rate, in which case Valor is divided by 30
                // per day.
                var calculoJuros = mensagemJuros.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.TaxaMensal.To<int>()
                    ? ((((mensagemJuros.Percentual / diasPorMes)) / 100) * documentoDeCobranca.ValorDocumento) * diasAtraso //Se for do tipo percentual, calcular em cima do valor e o percentual informado total de dias do mês
                    : !contrato.UsarTaxaJurosMensal
                        ? mensagemJuros.Valor * diasAtraso //Se não for do tipo percentual, calcular o Valor da mensagem * pelos dias do Atraso
                        : (mensagemJuros.Valor / diasPorMes) * diasAtraso; //Se for do tipo taxa mensal, calcular apenas com a taxa
                valorJurosMultaCalculado += calculoJuros;
            }

            // When nothing was due, ValorMoraMulta and ValorCobrado keep whatever they held
            // before.
            if (valorJurosMultaCalculado > 0)
            {
                documentoDeCobranca.ValorMoraMulta = valorJurosMultaCalculado;//Alimentando o mapa do calculo
                documentoDeCobranca.ValorCobrado = documentoDeCobranca.ValorDocumento + documentoDeCobranca.ValorMoraMulta; //Somando valor da cobrança + multa/juros 
            }

            //Para que fique atualizado a data que está na impressão;
            documentoDeCobranca.DataVencimento = DateTime.Today;

        }

        /// <summary>
        /// Returns true without checking anything unless the call comes from the email sending
        /// service. The fiscal data check runs first, so a missing address is only reported for
        /// partners whose fiscal data passed. Either failure is caught from the validator's
        /// exception, logged if a logger is set, and the boleto is marked as failed for email
        /// before false is returned.
        /// </summary>
        private bool ValidaDadosFiscaisOuEnderecosParaEnviarEmail(Parceiro parceiroCompleto, BoletoDeCobranca boletoDeCobranca)
        {
            if (!ChamadoPeloServicoDeEnvioDeEmail)
                return true;

            var dadosFiscais = parceiroCompleto.DadosFiscais;

            try
            {
                ValidarDadosFiscaisParceiro(dadosFiscais, parceiroCompleto, false);
            }
            catch (Exception e)
            {
                LogDeErroServico?.Invoke($"Erro: O Parceiro de Negócio [{parceiroCompleto.Codigo} - {parceiroCompleto.RazaoSocial}] está sem dados fiscais!", e);

                _todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(new List<int> { boletoDeCobranca.Codigo });
                return false;
            }

            try
            {
                ValidarEnderecoDePagamentoDoParceiro(parceiroCompleto.EnderecoPadraoPagamento, parceiroCompleto);
            }
            catch (Exception e)
            {
                LogDeErroServico?.Invoke($"Erro: O Parceiro de Negócio [{parceiroCompleto.Codigo} - {parceiroCompleto.RazaoSocial}] está sem endereço de cobrança!", e);
                _todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(new List<int> { boletoDeCobranca.Codigo });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills contrato.IdentificacoesClienteNoBanco only during a remessa that is not a
        /// recalculation and whose layout name, uppercased, contains SufixoLayoutDebito. The data
        /// comes either from user fields on the source documents or from the list stored for the
        /// contract code.
        /// </summary>
        private void PreencherIdentificacaoClienteNoBancoDoContrato(ContratoBancario contrato, List<BoletoDeCobranca> boletosDeCobranca)
        {
            if (EhRecalculo)
                return;

            if (!EhRemessa || !contrato.LayoutDeRemessa.ToUpper().Contains(SufixoLayoutDebito))
                return;

            if (contrato.BuscarIdentificacaoClienteNoBancoNoDocumento)
            {
                PreencherIdentificacaoClienteNoBancoDoDocumento(contrato, boletosDeCobranca);
            }
            else
                contrato.IdentificacoesClienteNoBanco = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterTodosPor(contrato.Codigo);
        }

        /// <summary>
        /// Builds one identification record per boleto whose source document carries both client
        /// fields. The result replaces the contract's whole list.
        /// </summary>
        private void PreencherIdentificacaoClienteNoBancoDoDocumento(ContratoBancario contrato, List<BoletoDeCobranca> boletosDeCobranca)
        {
            // Boletos that are not grouped give their own document id. GroupBy keeps one entry per
            // id and type pair, even when several boletos share a document.
            var idsDocumentos = boletosDeCobranca.Where(x => x.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual && !x.ParcelasAgrupadas)
                .GroupBy(x => new { x.DocumentoId, x.TipoDeDocumento })
                .Select(d => new IdDoDocumento { DocumentoId = d.Key.DocumentoId, TipoDoDocumento = d.Key.TipoDeDocumento }).ToList();

            // Grouped boletos hold several parcels, so their documents are found through the
            // parcels loaded by boleto code.
            var parcelaIdsQueSeraoConsultadas = boletosDeCobranca
                .Where(x => x.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual && x.ParcelasAgrupadas)
                .Select(x => x.Codigo).ToList();
            // Parcels are only reassigned when at least one grouped boleto exists. In that case
            // every boleto receives the parcels matching its code, which is an empty list for
            // boletos that are not grouped.
            if (parcelaIdsQueSeraoConsultadas.Any())
            {
                var boletoDeCobrancaParcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(parcelaIdsQueSeraoConsultadas);
                idsDocumentos.AddRange(boletoDeCobrancaParcelas.GroupBy(x => new { x.DocumentoId, x.TipoDocumento })
                    .Select(d => new IdDoDocumento { DocumentoId = d.Key.DocumentoId, TipoDoDocumento = d.Key.TipoDocumento }).ToList());

                //remonta as parcelas de cada boletoId
                boletosDeCobranca.ForEach(b => b.Parcelas = boletoDeCobrancaParcelas.Where(p => p.BoletoId == b.Codigo).ToList());
            }

            var camposDeUsuarios = new List<string> { "U_DAClienteEmpresa", "U_DAClienteBanco" };

            // Only the two client user fields are requested for the collected document ids.
            var documentosDoSapComUdfs = _todosOsDocumentosDoSap.ObterComCampoDeUsuario(contrato.EmpresaLocal, idsDocumentos, camposDeUsuarios.ToArray());

            // Documents that have neither client field are dropped before the loop.
            var documentosDoSapComDadosDoCliente = documentosDoSapComUdfs.Where(x => x.CamposDeUsuario.Any(c => camposDeUsuarios.Contains(c.Key))).ToList();

            var identificacaoClienteNoBancos = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
            documentosDoSapComDadosDoCliente.ForEach(d =>
            {
                var clienteEmpresa = d.CamposDeUsuario.FirstOrDefault(c => c.Key == "U_DAClienteEmpresa");
                var clienteBanco = d.CamposDeUsuario.FirstOrDefault(c => c.Key == "U_DAClienteBanco");
                // A key that is missing gives a default pair whose Value is null, so a document
                // must carry both fields with non-null values to produce records.
                if (clienteEmpresa.Value == null || clienteBanco.Value == null)
                    return;
                //Todos os boletos que devem receber dados do cliente
                boletosDeCobranca.Where(x => x.DocumentoId == d.DocumentoId && x.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                || x.Parcelas.Any(p => p.DocumentoId == d.DocumentoId))
                .ToList()
                .ForEach(b =>
                {
                    var dadosClienteDoBoleto = new ContratoBancarioIdentificacaoClienteNoBanco()
                    {
                        ContratoId = contrato.Codigo,
                        Excluido = false,
                        ParceiroCodigo = d.ParceiroCodigo,
                        ClienteNaEmpresa = clienteEmpresa.Value.ToString(),
                        ClienteNoBanco = clienteBanco.Value.ToString(),
                        NomeDoCliente = d.ParceiroNome,
                        BoletoId = b.Codigo
                    };
                    identificacaoClienteNoBancos.Add(dadosClienteDoBoleto);
                });
            });

            contrato.IdentificacoesClienteNoBanco = identificacaoClienteNoBancos;
        }

        /// <summary>
        /// Returns an empty string when the template is empty, during a recalculation, or when the
        /// call is neither a print nor a remessa. Otherwise it loads the observations the template
        /// may reference, builds the field/value dictionary, and renders the template after its old
        /// field names are converted.
        /// </summary>
        private string ObterStringTemplateCampoContrato(string template, EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca, bool ehImpressao = false, List<BoletoDeCobrancaParcela> parcelasBoleto = null)
        {
            if (string.IsNullOrEmpty(template) || EhRecalculo || !ehImpressao && !EhRemessa)
                return string.Empty;

            PreencherObservacaoAberturaEncerramentoSeNecessario(template, empresaLocal, boletoDeCobranca, parcelasBoleto);

            var camposDicionary = ObterCamposDoBoletoEValor(boletoDeCobranca, empresaLocal);

            return _todasAsTemplateDeString.ObterTemplateDaString(camposDicionary, _todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(template));
        }

        /// <summary>
        /// Caso a template tenha Observacao de Abertura/Encerramento, colocar a observacao que vem do business one no boleto de cobranca
        /// </summary>
        private void PreencherObservacaoAberturaEncerramentoSeNecessario(string template, EmpresaLocal empresaLocal, BoletoDeCobranca boletoDeCobranca, List<BoletoDeCobrancaParcela> parcelasBoleto = null)
        {
            // Does nothing unless the template mentions one of the observation placeholders, and
            // skips manual journal entries and standalone boletos, which have no source document
            // to read from.
            if (!template.Contains("ObservacaoAbertura")
                && !template.Contains("ObservacaoEncerramento"))
                return;

            if (boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                || boletoDeCobranca.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso)
                return;

            if (boletoDeCobranca.ParcelasAgrupadas)
            {
                // For grouped boletos, observations come from every parcel that is not a manual
                // journal entry.
                var parcelas = parcelasBoleto
                    .Where(p => !(p.TipoDocumento == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>()));

                if (!parcelas.Any())
                    return;

                var docIds = parcelas
                    .Select(p => new IdDoDocumento { DocumentoId = p.DocumentoId, TipoDoDocumento = p.TipoDocumento }).ToArray();

                var documentosDoSap = _todosOsDocumentosDoSap.ObterPor(empresaLocal, docIds);

                var observacoesAberturas = new List<string>();
                var observacoesEncerramentos = new List<string>();

                foreach (var parcela in parcelas)
                {
                    // A parcel counts only when a loaded document matches both its id and its
                    // object type. Unmatched parcels add nothing.
                    var docSap = documentosDoSap.FirstOrDefault(d => d.DocumentoId == parcela.DocumentoId && d.DocumentoTipo == parcela.TipoDoObjetoDoSap);
                    if (docSap == null)
                        continue;//nao passa para não buscar outras fora do contexto

                    observacoesEncerramentos.Add(docSap.ObservacaoEncerramento);
                    observacoesAberturas.Add(docSap.ObservacaoAbertura);
                }

                if (observacoesAberturas.Any() || observacoesEncerramentos.Any())
                {
                    // Observations are joined one per line, and a null observation becomes an
                    // empty line in the joined text.
                    var aberturas = string.Join("\r\n", observacoesAberturas);
                    var encerramentos = string.Join("\r\n", observacoesEncerramentos);
                    boletoDeCobranca.ObservacaoAbertura = aberturas;
                    boletoDeCobranca.ObservacaoEncerramento = encerramentos;
                }
            }

            // This lookup also runs for grouped boletos. When DocumentoId is positive and the
            // document is found, its observations overwrite the joined values set above.
            if (boletoDeCobranca.DocumentoId <= 0)
                return;

            var docIdDb = new IdDoDocumento { DocumentoId = boletoDeCobranca.DocumentoId, TipoDoDocumento = boletoDeCobranca.TipoDeDocumento };
            var sboDocumento = _todosOsDocumentosDoSap.ObterPor(empresaLocal, docIdDb);

            if (sboDocumento == null)
                return;

            boletoDeCobranca.ObservacaoAbertura = sboDocumento.ObservacaoAbertura;
            boletoDeCobranca.ObservacaoEncerramento = sboDocumento.ObservacaoEncerramento;
        }

        /// <summary>
        /// When there is a positive abatement, adds a boleto message for it. Codigo and Ordem are
        /// the current count plus one, so with 3 existing messages it becomes number 4 and sorts
        /// last. The amount is shown with two decimals.
        /// </summary>
        private void AtribuirImagemAbatimento(DocumentoCobranca documentoDeCobranca)
        {
            if (documentoDeCobranca.ValorAbatimento <= 0)
                return;

            var msgConcederAbatimento = new Mensagem
            {
                Codigo = documentoDeCobranca.Mensagens.Count + 1,
                Ordem = documentoDeCobranca.Mensagens.Count + 1,
                DestinoEnum = DestinoMensagenEnum.Boleto,
                Valor = documentoDeCobranca.ValorAbatimento,
                Descricao = $"<b>Conceder abatimento de {documentoDeCobranca.ValorAbatimento:n2}</b>",
                TipoEnum = TipoMensagemEnum.Abatimento,
                Data = documentoDeCobranca.DataVencimento,
            };

            documentoDeCobranca.Mensagens.Add(msgConcederAbatimento);
        }

        /// <summary>
        /// Contracts licensed by bank origin get note data when either the contract or the document
        /// requests it, plus a phone field. All other contracts go through every per-bank helper in
        /// a fixed order, and each helper decides inside itself whether to change the document.
        /// </summary>
        private void PreencherDadosDeNotaFiscaisSeNecessario(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, EmpresaLocal empresaLocal, bool ehRemessa, BoletoDeCobranca boletoDeCobranca, DocumentoCobranca documentoDeCobranca, Parceiro parceiroCompleto)
        {
            if (contrato.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco)
            {
                if (contrato.GerarRegistroNotaFiscalNaRemessa || documentoDeCobranca.GerarRegistroNotaFiscalNaRemessa)
                    PreencherDadosNfeSeNecessario(boletoDeCobranca, empresaLocal, documentoDeCobranca);

                if (!string.IsNullOrEmpty(parceiroCompleto?.Telefone1))
                {
                    // Telefone1 and Telefone2 are concatenated. The length limit is applied before
                    // symbols and accents are removed, so the 25 characters include symbol
                    // characters. The field is only added when Telefone1 is not empty.
                    var telefone1 = new MeusCampos()
                    {
                        Nome = $"Telefone1",
                        Valor = $"{parceiroCompleto.Telefone1 + parceiroCompleto.Telefone2}"
                            .MaxLength(25).RemovaSimbolos().RemoverAcentos()
                    };

                    documentoDeCobranca.MeusCampos.Add(telefone1);
                }
            }
            else
            {
                AtribuirDadosDoDocumentoParaOBancoDaycovalOuDaycovalCorrespondenteItau(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoFibra(contaCorrente, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoDycoval(contaCorrente, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoIndustrial(contaCorrente, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaSifraCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca, ehRemessa, parceiroCompleto);
                AtribuirDadosDoDocumentoParaFdicCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaLsInterBancoCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaAthenaBancoCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoParaSaCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoPineCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoDycovalCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoRnxFdicCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoQuataInvestimentosCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOBancoSyverelCorrespondenteBradesco(contaCorrente, contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
                AtribuirDadosDoDocumentoParaOutrosCorrespondenteBradesco(contrato, boletoDeCobranca, empresaLocal, documentoDeCobranca);
            }
            
        }

        /// <summary>
        /// Applies only to bank-origin contracts whose account bank number passes the bank check on
        /// _servicoDeContratoBancario.
        /// </summary>
        private void ObterDasdosParaEmissaoDoBoletoPeloBancoItauSeNecessario(IContaCorrenteCobranca contaCorrente, ContratoBancario contrato, DocumentoCobranca documentoDeCobranca, Parceiro parceiroCompleto)
        {
            if (contrato.OrigemDaLicencaEnum != OrigemDaLicencaDoContratoEnum.OrigemBanco)
                return;

            if (!_servicoDeContratoBancario.EhBancoItau(contaCorrente.BancoNumero))
                return;

            // Only the FlashLut value of OutrasInformacoes1 adds the code and partner fields to
            // CamposBoleto. Any other value leaves the document unchanged.
            switch (contaCorrente.OutrasInformacoes1)
            {
                case FlashLut:
                    documentoDeCobranca.CamposBoleto.Add(new MeusCampos
                    {
                        Nome = "CodigoFlash",
                        Valor = contaCorrente.OutrasInformacoes1
                    });

                    documentoDeCobranca.CamposBoleto.Add(new MeusCampos
                    {
                        Nome = "ParceiroCodigo",
                        Valor = parceiroCompleto.Codigo
                    });

                    documentoDeCobranca.CamposBoleto.Add(new MeusCampos
                    {
                        Nome = "ParceiroNome",
                        Valor = parceiroCompleto.RazaoSocial
                    });

                    break;
            }
        }

        /// <summary>
        /// For accounts the bank check accepts, adds a CodigoCIP field with no value set. Outside a
        /// remessa, that field is passed on to ObterValorEspacoEmHtml.
        /// </summary>
        private void RemoverCodigoCipPadraoParaBradesco(IContaCorrenteCobranca conta, DocumentoCobranca documentoCobranca, bool ehRemessa)
        {

            if (!_servicoDeContratoBancario.EhBradesco(conta.Banco))
                return;

            var campoComCodigoCip = new MeusCampos()
            {
                Nome = $"CodigoCIP",
            };
            documentoCobranca.MeusCampos.Add(campoComCodigoCip);

            if (!ehRemessa)
                ObterValorEspacoEmHtml(campoComCodigoCip);
        }

    }
}
