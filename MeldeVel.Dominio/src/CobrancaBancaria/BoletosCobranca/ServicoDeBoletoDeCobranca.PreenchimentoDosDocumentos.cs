/*
 * Helper steps of the boleto service that fill a collection document (DocumentoCobranca) and its
 * boleto: recurrence ids, document date, contractual interest and fine, payer tax id, discount
 * text, credit split across branches and a discounted acquisition value. Some lookups read SAP
 * data in batches grouped by company: installments of grouped boletos, SAP documents whose note
 * model (ModeloId) is then resolved per boleto, and user-field interest and fine values. Behaviour
 * depends on the shared _configuracaoGeral and on the EhGeracao and EhRemessa mode flags.
 * PreencherRateioDeCreditoSeNecessario reads contrato.Empresas, which
 * PreencherEmpresaDoContratoSeNecessario loads in remessa mode, so that loader should run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Results;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Swashbuckle.AspNetCore.Swagger;
using ContaCorrenteCobranca = MeldeVel.Infra.Arquivos.CobrancaBancaria.ContaCorrenteCobranca;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Takes the first non-deleted contract client whose ParceiroCodigo equals the boleto's
        /// partner. When none matches, both recurrence fields are set to empty strings.
        /// </summary>
        private static void PreencherIdDaRecorrencia(DocumentoCobranca documentoCobranca, BoletoDeCobranca boletoDeCobranca,
                                                     List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDoContrato)
        {
            // A null or empty client list returns before any assignment, so the document keeps
            // whatever recurrence values it already had instead of being blanked.
            if (clientesDoContrato == null || !clientesDoContrato.Any())
                return;
            var clienteDoContrato = clientesDoContrato.FirstOrDefault(x =>
                                                                              x.ParceiroCodigo == boletoDeCobranca.ParceiroCodigo && !x.Excluido);
            documentoCobranca.RecorrenciaId = clienteDoContrato?.RecorrenciaId ?? string.Empty;
            documentoCobranca.ClienteRecorrenciaId = clienteDoContrato?.ClienteNoBanco ?? string.Empty;
        }

        /// <summary>
        /// For a bank that _servicoDeContratoBancario identifies as Banco da Amazônia, the boleto
        /// generation date is used with its time cut to midnight, whatever the configuration says.
        /// Otherwise the configured date type picks DataLancamento, and any other enum value falls
        /// back to DataDocumento.
        /// </summary>
        private DateTime ObterDataDocumentoBoleto(BoletoDeCobranca boletoDeCobranca, ContratoBancario contrato, IContaCorrenteCobranca contaCorrente)

        {
            if (_servicoDeContratoBancario.EhBancoAmazonia(contaCorrente.Banco))
                return boletoDeCobranca.DataGeracaoBoleto.Date;
            switch (_configuracaoGeral.TipoDeDataDocumentoEnum)
            {
                case TipoDeDataDocumentoEnum.ConsiderarDataLancamento:
                    return boletoDeCobranca.DataLancamento;
                default:
                    return boletoDeCobranca.DataDocumento;
            }
        }

        /// <summary>
        /// Returns null during generation (EhGeracao) and when the contract has no API version, so
        /// callers must accept a null credential. The lookup passes the contract's EmpresaId both
        /// as text and as an id.
        /// </summary>
        private CredenciamentoExterno ObterCredenciamentoExternoSeNecessario(ContratoBancario contrato)
        {
            CredenciamentoExterno credenciamentoExterno = null;
            if (!EhGeracao && !string.IsNullOrEmpty(contrato.VersaoApi))
                credenciamentoExterno = _todosOsCredenciamentoExterno
                    .ObterPorParceiroItemExterno(contrato.EmpresaId.ToString(), contrato.VersaoApi, contrato.EmpresaId);

            return credenciamentoExterno;
        }

        /// <summary>
        /// Fetches installments only for boletos flagged ParcelasAgrupadas, querying their codes in
        /// pages of TamanhoPaginacaoBuscaId. If the page size were 100, 250 codes would give three
        /// queries: 0-99, 100-199 and 200-249.
        /// </summary>
        private List<BoletoDeCobrancaParcela> ObterParcelasDeBoletosAgrupados(List<BoletoDeCobranca> boletosDeCobranca)
        {

            var idsDeBoletosComParcelasAgrupadas = boletosDeCobranca
                .Where(b => b.ParcelasAgrupadas)
                .Select(b => b.Codigo)
                .ToList();

            var parcelasDeBoletosComParcelaAgrupada = new List<BoletoDeCobrancaParcela>();

            // With no grouped boletos, the empty list returns without any repository call.
            if (!idsDeBoletosComParcelasAgrupadas.Any())
                return parcelasDeBoletosComParcelaAgrupada;

            var quantidadeDeRegistros = idsDeBoletosComParcelasAgrupadas.Count;
            var contador = 0;

            while (contador < quantidadeDeRegistros)
            {
                var idsBoletoPaginados = idsDeBoletosComParcelasAgrupadas
                 .Skip(contador)
                 .Take(TamanhoPaginacaoBuscaId)
                 .ToList();
                parcelasDeBoletosComParcelaAgrupada.AddRange(_todosOsBoletoDeCobrancaParcela.ObterPor(idsBoletoPaginados));
                // The counter advances by the number of ids actually taken.
                // TamanhoPaginacaoBuscaId therefore must be positive for the loop to reach
                // quantidadeDeRegistros.
                contador = contador + idsBoletoPaginados.Count;
            }

            return parcelasDeBoletosComParcelaAgrupada;
        }

        /// <summary>
        /// Issues one SAP document query per EmpresaId group and concatenates the results. A
        /// company missing from empresasLocals is passed on as a null EmpresaLocal.
        /// </summary>
        private List<DocumentoDoSap> ObterDocumentosDoSap(List<BoletoDeCobranca> boletosDeCobranca,
                                                          List<EmpresaLocal> empresasLocals)
        {


            var listaDeDocumentos = new List<DocumentoDoSap>();
            var boletosAgrupados = boletosDeCobranca.GroupBy(x => x.EmpresaId).ToList();
            boletosAgrupados.ForEach(grupoEmpresa =>
                                    {
                                        var empresaLocal = empresasLocals.FirstOrDefault(e => e.Codigo == grupoEmpresa.Key);
                                        var tiposNaoPermitido = new List<TipoDeDocumentoDeBoletoEnum>
                                                                {
                                                                    TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                                                                    TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                                                                    TipoDeDocumentoDeBoletoEnum.Boleto
                                                                };
                                        // Keeps boletos with no stored note model (ModeloDaNota <=
                                        // 0) that are not grouped and whose type is not excluded.
                                        // This matches the early returns in
                                        // PreencherModeloDaNotaDoBoleto, so the two filters must
                                        // stay in step for every model it needs to be fetched.
                                        var boletosDaEmpresa = grupoEmpresa
                                                               .Where(b => b.ModeloDaNota <= 0 && !b.ParcelasAgrupadas &&
                                                                           !tiposNaoPermitido.Contains(b.TipoDeDocumentoEnum))
                                                               .ToList();
                                        var objIdDocumentosConsultar = boletosDaEmpresa.Select(boleto => new IdDoDocumento
                                                                                                         {
                                                                                                             DocumentoId = boleto.DocumentoId,
                                                                                                             TipoDoDocumento = boleto.TipoDeDocumento
                                                                                                         }).ToArray();
                                        // The query runs even when no boleto of the company passed
                                        // the filter.
                                        var documentosDoSap = _todosOsDocumentosDoSap.ObterPor(empresaLocal,
                                                                                               objIdDocumentosConsultar);
                                        listaDeDocumentos.AddRange(documentosDoSap);
                                    });

            return listaDeDocumentos;
        }

        /// <summary>
        /// Appends to the two caller-supplied lists without clearing them, one company group at a
        /// time. The requested user fields are the document interest and fine fields.
        /// </summary>
        private void PreencherDocumentosComCampoUsuario(List<BoletoDeCobranca> boletosDeCobranca,
                                                        List<EmpresaLocal> empresasLocals,
                                                        List<DocumentoDoSap> listaDeDocumentosComCampoUsuario,
                                                        List<LancamentoContabil> listaDeLancamentosComCampoUsuario)
        {

            // Grouped boletos are dropped here, so the later !ParcelasAgrupadas checks inside the
            // loop always hold.
            var boletosDeSoSap = boletosDeCobranca
                                 .Where(b => !b.ParcelasAgrupadas)
                                 .ToList();

            var boletosAgrupados = boletosDeSoSap.GroupBy(x => x.EmpresaId).ToList();
            var camposUsuario = new List<string>
                                {
                                    CampoUsuarioJurosDocumento,
                                    CampoUsuarioMultaDocumento
                                };

                        foreach (var grupoBoleto in boletosAgrupados)
                        {
                            var empresaLocal = empresasLocals.FirstOrDefault(x => x.Codigo == grupoBoleto.Key);
                            // Advance-payment and outgoing-invoice boletos are read as SAP
                            // documents with the user fields. The query is skipped when a company
                            // has none of them.
                            var objIdDocumentosConsultar = grupoBoleto
                                                           .Where(b => ((!b.ParcelasAgrupadas &&
                                                                        b.TipoDeDocumentoEnum ==
                                                                        TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente) ||
                                                                        b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida))
                                                           .Select(b => new IdDoDocumento
                                                                        {
                                                                            DocumentoId = b.DocumentoId,
                                                                            TipoDoDocumento = b.TipoDeDocumento
                                                                        })
                                                           .ToList();
                            if (objIdDocumentosConsultar.Any())

                            {
                                var documentoComCampoUsuario = _todosOsDocumentosDoSap
                                                               .ObterComCampoDeUsuario(empresaLocal,
                                                                                       objIdDocumentosConsultar,
                                                                                       camposUsuario.ToArray());
                                listaDeDocumentosComCampoUsuario.AddRange(documentoComCampoUsuario);
                            }

                            // Manual accounting entries are read separately as SAP journal
                            // entries, using their DocumentoId and the same user fields.
                            var idsDocumentoContabilConsultar = grupoBoleto
                                                                .Where(b => !b.ParcelasAgrupadas && b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum
                                                                                                                              .LancamentoContabilManual)
                                                                .Select(b => b.DocumentoId)
                                                                .ToList();
                            // Skipping here only skips the journal-entry query; the document query
                            // for this company has already run.
                            if (!idsDocumentoContabilConsultar.Any())
                                continue;
                            var lancamentoContabilBoletos = _todosOsLancamentoContabilDoSap.ObterPorComCampoDeUsuario(idsDocumentoContabilConsultar
                                                                                               , camposUsuario.ToArray(), empresaLocal);
                            listaDeLancamentosComCampoUsuario.AddRange(lancamentoContabilBoletos);
                        }
        }

        /// <summary>
        /// A positive stored model is returned as is. Grouped boletos and the excluded types return
        /// their stored value unchanged, which may be 0 or negative. Otherwise the model is looked
        /// up by DocumentoId and TipoDoObjetoDoSap, giving 0 when no document matches.
        /// </summary>
        private int PreencherModeloDaNotaDoBoleto(List<DocumentoDoSap> modelosDasNotas, BoletoDeCobranca boletoDeCobranca)
        {
            if (boletoDeCobranca.ModeloDaNota > 0)
                return boletoDeCobranca.ModeloDaNota;

            var tiposNaoPermitido = new List<TipoDeDocumentoDeBoletoEnum>
                                    {
                                        TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                                        TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                                        TipoDeDocumentoDeBoletoEnum.Boleto
                                    };
            if (boletoDeCobranca.ParcelasAgrupadas || tiposNaoPermitido.Contains(boletoDeCobranca.TipoDeDocumentoEnum))
                return boletoDeCobranca.ModeloDaNota;
            var modeloId = modelosDasNotas.FirstOrDefault(x => x.DocumentoId == boletoDeCobranca.DocumentoId
                                                               && x.DocumentoTipo ==
                                                               boletoDeCobranca.TipoDoObjetoDoSap)?.ModeloId ?? 0;
            return modeloId;
        }

        /// <summary>
        /// Adds one DocumentoRateio per other branch that holds installments of a grouped boleto,
        /// when the contract enables credit split. Example: contract company 1 with installments of
        /// company 1 for 100 and company 2 for 50 and 30 gives one split for company 2 worth 80,
        /// with that branch's agency and account.
        /// </summary>
        private void PreencherRateioDeCreditoSeNecessario(ContratoBancario contrato,
                                                          DocumentoCobranca documento,
                                                          BoletoDeCobranca boletoDeCobranca)
        {
            if (!contrato.UtilizarRateioCreditoEntreFilial)
                return;
            if (!boletoDeCobranca.ParcelasAgrupadas)
                return;


            var todasAsParcelasAgrupadas = boletoDeCobranca.Parcelas.GroupBy(x => x.EmpresaId)
                                                           .ToList();
            var empresasDiferentesDaEmpresaContrato = todasAsParcelasAgrupadas
                                                      .Where(x => x.Key != contrato.EmpresaId)
                                                      .Select(x => x.Key)
                                                      .ToList();
            if (!empresasDiferentesDaEmpresaContrato.Any())
                return;

            // The contract's own company is removed, so every group below belongs to another
            // branch.
            var parcelasAgrupadasPorEmpresaERemovidaADaEmpresaContrato =
                todasAsParcelasAgrupadas
                    .Where(x => x.Key != contrato.EmpresaId)
                    .ToList();


            foreach (var grupoEmpresa in parcelasAgrupadasPorEmpresaERemovidaADaEmpresaContrato)
            {
                var empresa = contrato.Empresas
                                      .FirstOrDefault(e => e.EmpresaCodigo ==
                                                           grupoEmpresa.Key);
                // Since the contract's company was filtered out, the second condition is always
                // true here. Any installment company not configured in contrato.Empresas stops the
                // whole fill with an exception.
                if (empresa == null && grupoEmpresa.Key != contrato.EmpresaId)
                    throw new Exception($"Não configurada a empresa [{grupoEmpresa.Key}] " +
                                        $"no contrato [{contrato.Codigo}-{contrato.Descricao}] para rateio de crédito!");
                // In this loop the key never equals contrato.EmpresaId, so agency and account come
                // from the branch configuration with symbols removed.
                var agencia = grupoEmpresa.Key != contrato.EmpresaId ?
                                  empresa?.AgenciaBanco?.RemovaSimbolos() :
                                  contrato.Agencia.RemovaSimbolos();
                var conta = grupoEmpresa.Key != contrato.EmpresaId ?
                                empresa?.ContaBanco?.RemovaSimbolos() :
                                contrato.Conta.RemovaSimbolos();

                // No split is added when the branch has neither agency nor account. None is added
                // either when both equal the contract's agency and account with hyphens removed,
                // so a branch sharing the contract's account gets no entry.
                if (string.IsNullOrEmpty(agencia) && string.IsNullOrEmpty(conta) ||
                     (agencia == contrato.Agencia.Replace("-", "") && conta == contrato.Conta.Replace("-", "")))
                    continue;
                var rateio = new DocumentoRateio
                             {
                                 Agencia = agencia,
                                 ContaBancaria = conta,
                                 ValoRateio = grupoEmpresa.Sum(x => x.ValorDaParcela)
                             };

                documento.DocumentosRateio.Add(rateio);
            }
        }

        /// <summary>
        /// Replaces contrato.Empresas with the branches stored for the contract, only in remessa
        /// mode with credit split enabled. In other cases the property is left as it was.
        /// </summary>
        private void PreencherEmpresaDoContratoSeNecessario(ContratoBancario contrato)

        {
            if (!contrato.UtilizarRateioCreditoEntreFilial)
                return;
            if (!EhRemessa)
                return;
            contrato.Empresas = _todosOsContratoBancarioEmpresa.ObterTodosPor(contrato.Codigo);
        }

        /// <summary>
        /// In remessa mode, and only for banks whose code starts with the checked prefix or Fromtis
        /// acting as Itaú correspondent, discounts the document value to an acquisition value. It
        /// uses a rate read from OutrasInformacoes2 and a 252 business-day year.
        /// </summary>
        private void AtribuirValorAquisicaoCasoNecessario(DocumentoCobranca documento, IContaCorrenteCobranca contaCorrente)
        {

            if (!EhRemessa)
                return;

            if (!contaCorrente.Banco.StartsWith("10006") &&
                !_servicoDeContratoBancario.EhBancoFromtisComoCorrespondenteItau(contaCorrente.Banco, contaCorrente.LayoutDeCobranca))
                return;

            var taxaDeJuros = contaCorrente.OutrasInformacoes2;

            // When the text holds both separators, dots are treated as thousands marks and
            // removed, as in "1.234,5" to "1234,5". Otherwise dots become commas, as in "0.015" to
            // "0,015". decimal.TryParse then uses the current culture, so the comma is read as the
            // decimal separator only where that culture uses it.
            if (contaCorrente.OutrasInformacoes2.Contains(",") && contaCorrente.OutrasInformacoes2.Contains("."))
            {
                taxaDeJuros = taxaDeJuros.Replace(".", "");
            }
            else
            {
                taxaDeJuros = taxaDeJuros.Replace(".", ",");
            }
            var success = decimal.TryParse(taxaDeJuros, out decimal overprice);
            // Text that still fails to parse aborts the fill with an exception rather than leaving
            // ValorAquisicao unset.
            if (!success)
                throw new Exception("Taxa de juros inválida!");
            const decimal um = 1;
            var numeroDeDiasPorAno = 252;
            var dataAtual = DateTime.Today;
            // Counts business days from today to the due date, so the same document yields a
            // higher value as the due date approaches.
            var diasUteis = _servicoVencimentoDiaUtil.ObterDiasUtil(dataAtual, documento.DataVencimento, null);
            var taxaDeJurosMaisUmReais = overprice + um;
            // The parsed rate is added to 1, so it is read as a fraction per 252-day year.
            // Example: rate 0.15 and 126 business days give exponent 0.5, and 1000 becomes 1000 /
            // 1.15^0.5, about 932.50.
            var expoente = diasUteis / (numeroDeDiasPorAno * 1.0);
            var valorAquisicao = (decimal)(documento.ValorDocumento.To<double>() /
                                           Math.Pow(taxaDeJurosMaisUmReais.To<double>(), expoente));
            documento.ValorAquisicao = valorAquisicao;
        }

        /// <summary>
        /// Sets contractual fine and interest only when the contract has a positive interest or
        /// fine and the boleto is in one of the four listed statuses. Otherwise both boleto fields
        /// stay as they were.
        /// </summary>
        private void PreencherJurosMultaContratualCasoNecessario(BoletoDeCobranca boletoDeCobranca,
                                                                 ContratoBancario contrato,
                                                                 DocumentoCobranca documentoDeCobranca)
        {
            if (contrato.Juros <= 0 && contrato.Multa <= 0)
                return;
            var listaStatusCombinado =
                new List<StatusDeBoletoEnum> {StatusDeBoletoEnum.ALiberar,        StatusDeBoletoEnum.Gerado,
                                              StatusDeBoletoEnum.PreGeracao,      StatusDeBoletoEnum.Reapresentar};
            if (!listaStatusCombinado.Contains(boletoDeCobranca.StatusEnum))
                return;
            // A percentage fine is taken from the boleto's ValorDocumento: 2 on 500 gives 10.
            // Otherwise the contract value is used as a flat amount.
            boletoDeCobranca.MultaContratual = contrato.MultaEmPercentual ? boletoDeCobranca.ValorDocumento * contrato.Multa / 100 : contrato.Multa;
            var tempoQuantidadeDeDiasEmUmMes = 30;

            // The interest branch is chosen by the fine's percentage flag together with
            // UsarTaxaJurosMensal. Percentage interest uses the document's ValorDocumento: a
            // monthly 3 on 900 gives 3 / 30 / 100 * 900 = 0.90.
            if (contrato.MultaEmPercentual && !contrato.UsarTaxaJurosMensal)
            {
                boletoDeCobranca.JurosContratual = contrato.Juros / 100 * documentoDeCobranca.ValorDocumento;
            }
            else if (contrato.MultaEmPercentual && contrato.UsarTaxaJurosMensal)
            {
                boletoDeCobranca.JurosContratual = contrato.Juros / tempoQuantidadeDeDiasEmUmMes / 100 * documentoDeCobranca.ValorDocumento;
            }
            else
                boletoDeCobranca.JurosContratual = contrato.UsarTaxaJurosMensal ?
                                                       contrato.Juros / tempoQuantidadeDeDiasEmUmMes :
                                                       contrato.Juros;
        }

        /// <summary>
        /// Overwrites InscricaoParceiro with the partner's CpfCnpj unless the configuration is
        /// null, or it uses the document's address and fiscal data without the consolidator as
        /// payer. DefinirDadosPagadorDoBoletoNoEnderecoPn forces the overwrite even in that last
        /// case.
        /// </summary>
        private void PreencherDadosInscricaoParceiroCasoNecessario(Parceiro parceiroCompleto,
                                                                   BoletoDeCobranca boletoDeCobranca)
        {
            var definirInscricaoParceiro = _configuracaoGeral != null &&
                                           (!(_configuracaoGeral.UsarEnderecoEDadosFiscaisDoDocumento &&
                                           !_configuracaoGeral.UsarConsolidadorDocumentoComoPagadorBoleto) ||
                                           _configuracaoGeral.DefinirDadosPagadorDoBoletoNoEnderecoPn);

            if (!definirInscricaoParceiro)
                return;
            boletoDeCobranca.InscricaoParceiro = parceiroCompleto.CpfCnpj;
        }

        private string ObterMensagemDesconto(DocumentoCobranca documento)
        {
            var listaDeTipoDeMensagem = new List<TipoMensagemEnum>
                                        {
                                            TipoMensagemEnum.Desconto
                                        };

            var listaDeDestinoDeMensagem = new List<DestinoMensagenEnum>
                                            {
                                                DestinoMensagenEnum.Boleto,
                                                DestinoMensagenEnum.Remessa
                                            };
            // Keeps only discount messages aimed at the boleto or the remittance file, in their
            // original order.
            var mensagens = documento.Mensagens
                                     .Where(c => listaDeDestinoDeMensagem.Contains(c.DestinoEnum) &&
                                                  listaDeTipoDeMensagem.Contains(c.TipoEnum))
                                     .ToList().Select(c => c.Descricao)
                                     .ToList();


            // With no such message an empty string is returned. Otherwise the leading newline puts
            // the joined messages on a new line below any text they are appended to.
            if (!mensagens.Any())
                return string.Empty;

            return "\n" + string.Join("\n", mensagens);
        }

    }
}
