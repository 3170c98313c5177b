/*
 * Filters billing slips by contract rules or by an email template's status selection, then matches
 * each grouped slip to the printable documents or installments loaded per company, returning a
 * tuple of slip-to-documents map, slips to output and companies involved. ExportarBoletos reloads
 * the requested slips, splits them on ParcelasAgrupadas and sends each part through its own
 * retrieval and export path. GerarHistoricoBoleto writes one history record per slip in a single
 * transaction. The status filter runs before any document lookup and can throw when a contract
 * only allows confirmed slips, which stops the whole call.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    #region Using Directives

    using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
    using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
    using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
    using MeldeVel.Dominio.CobrancaBancaria.Empresa;
    using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
    using MeldeVel.Dominio.Comum;
    using MeldeVel.Dominio.ContextoDaAplicacao;
    using MeldeVel.Dominio.Integridade;
    using MeldeVel.Dominio.Sbo.Documentos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria;
    using MeldeVel.Infra.Tipos.Extensoes;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Item1 maps slip code to its matched documents or installments, Item2 lists the slips to
        /// output and Item3 the companies involved. Manual accounting entries and standalone slips
        /// go straight into Item2 with no document lookup and no entry in Item1.
        /// </summary>
        private Tuple<Dictionary<int, List<DocumentoOuParcela>>, List<BoletoDeCobranca>, List<EmpresaLocal>> ObterBoletosAgrupadosComDocumentosOuParcelas(
            List<BoletoDeCobranca> boletosCobranca,
            EmpresaLocal empresaLocal = null,
            bool exportacao = false,
            TemplateEmail templateEmail = null)
        {
            // Filled only inside the per-company loop, and only for slips whose documents were
            // found.
            var documentosOuParcelasPorBoleto = new Dictionary<int, List<DocumentoOuParcela>>();

            var boletos = this.ObterBoletosDoContrato(
                boletosCobranca,
                exportacao,
                templateEmail);

            // When the status filter leaves nothing, fresh empty collections are returned and
            // empresaLocal is not added to the company list.
            if (!boletos.Any())
                return new Tuple<Dictionary<int, List<DocumentoOuParcela>>, List<BoletoDeCobranca>, List<EmpresaLocal>>(
                    new Dictionary<int, List<DocumentoOuParcela>>(),
                    new List<BoletoDeCobranca>(),
                    new List<EmpresaLocal>());

            // The grouped collection drives the type split and the document-id lookup, while the
            // filtered boletos list drives the company lookup and per-company membership.
            var boletosCobrancaAgrupados = this.ObterBoletosAgrupadosComParcelas(boletos);

            var boletosDeLancamentoContabilManual = boletosCobrancaAgrupados.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

            var boletosDeBoletoAvulso = boletosCobrancaAgrupados.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso).ToList();

            // These two types have no linked documents to search for.
            var tipoDeDocumentoParaNaoBusca = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso };

            var boletosAgrupadosParaBuscarConfiguracaoDeDocumentos = boletosCobrancaAgrupados.Where(b => !tipoDeDocumentoParaNaoBusca.Contains(b.TipoDeDocumentoEnum)).ToList();

            // Companies are loaded once per distinct EmpresaId among the filtered slips.
            var empresas = this._servicoDeEmpresaLocal.ObterPor(boletos.GroupBy(g => g.EmpresaId).Select(n => n.Key).ToList());

            // The caller's company is appended when no loaded company has the same Codigo, so its
            // documents are searched too and it is returned in Item3.
            if (empresaLocal != null)
            {
                if (!empresas.Exists(e => e.Codigo == empresaLocal.Codigo))
                    empresas.Add(empresaLocal);
            }

            var boletosRetorno = new List<BoletoDeCobranca>();

            if (boletosDeLancamentoContabilManual.Any())
            {
                boletosRetorno.AddRange(boletosDeLancamentoContabilManual);
            }

            if (boletosDeBoletoAvulso.Any())
            {
                boletosRetorno.AddRange(boletosDeBoletoAvulso);
            }

            // If every grouped slip is a manual entry or standalone slip, the map is returned
            // empty.
            if (!boletosAgrupadosParaBuscarConfiguracaoDeDocumentos.Any())
                return new Tuple<Dictionary<int, List<DocumentoOuParcela>>, List<BoletoDeCobranca>, List<EmpresaLocal>>(
                documentosOuParcelasPorBoleto, boletosRetorno, empresas);

            // Keyed by slip code; each value holds DocumentoId and TipoDoDocumento pairs.
            var boletosDocumentos = this.ObterBoletosComIdsDocumento(boletosCobrancaAgrupados);

            foreach (var empresaAtual in empresas)
            {
                var boletoDaEmpresaAtual = boletos.Where(b => b.EmpresaId == empresaAtual.Codigo).ToList();

                var boletosIdsDaEmpresa = boletoDaEmpresaAtual.Select(b => b.Codigo).ToList();

                var idDosDocumentosDosBoletos = boletosDocumentos
                    .Where(b => boletosIdsDaEmpresa.Contains(b.Key))
                    .SelectMany(m => m.Value.ToArray())
                    .ToList();

                // Entries with TipoDoDocumento 30 are dropped before the search, so a company
                // whose only entries have that type is skipped by the check below.
                idDosDocumentosDosBoletos = idDosDocumentosDosBoletos
                    .Where(x => x.TipoDoDocumento != 30)
                    .ToList();

                if (!idDosDocumentosDosBoletos.Any())
                    continue;

                // The filter sends distinct types and all ids separately, not as pairs, so the
                // per-slip match below checks id and type together.
                var parametrosBuscaDocumentoImpressao = new FiltroDocumentoImpressao
                {
                    Tipos = idDosDocumentosDosBoletos.GroupBy(x => x.TipoDoDocumento).Select(n => n.Key).ToList(),
                    DocumentoIds = idDosDocumentosDosBoletos.Select(d => d.DocumentoId).ToList()
                };

                var documentosImpressao = this._servicoDeDocumentoImpressao.ObterPor(empresaAtual, parametrosBuscaDocumentoImpressao);

                var documentosParcelas = this._servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaAtual, documentosImpressao, false);

                // The whole dictionary is walked again for each company; keys belonging to other
                // companies are skipped.
                foreach (var boletoDocumento in boletosDocumentos)
                {
                    if (!boletosIdsDaEmpresa.Contains(boletoDocumento.Key))
                        continue;

                    var idsDosDocumentosDoBoleto = boletoDocumento.Value.Select(d => new IdDoDocumento { DocumentoId = d.DocumentoId, TipoDoDocumento = d.TipoDoDocumento }).ToList();

                    // A slip holding the pair (10, 5) matches a loaded document with DocumentoId
                    // 10 and type 5, but not document 10 of type 7.
                    var documentosDoBoleto = documentosParcelas
                        .Where(d => idsDosDocumentosDoBoleto.Exists(i => i.DocumentoId == d.DocumentoId && i.TipoDoDocumento == d.TipoDeDocumentoEnum.To<int>()))
                        .ToList();

                    // A slip with no matching document is left out of both the map and the output
                    // list.
                    if (!documentosDoBoleto.Any())
                        continue;

                    // Every key added to the map is also added to boletosRetorno, so this check
                    // keeps Dictionary.Add from throwing on a duplicate key and keeps manual or
                    // standalone slips from being listed twice.
                    if (boletosRetorno.Where(x => x.Codigo == boletoDocumento.Key).Count() > 0)
                        continue;

                    // The key is in boletosIdsDaEmpresa, so the slip is found in this company's
                    // list.
                    boletosRetorno.Add(boletoDaEmpresaAtual.FirstOrDefault(b => b.Codigo == boletoDocumento.Key));

                    documentosOuParcelasPorBoleto.Add(
                        boletoDocumento.Key,
                        documentosDoBoleto);
                }
            }

            return new Tuple<Dictionary<int, List<DocumentoOuParcela>>, List<BoletoDeCobranca>, List<EmpresaLocal>>(documentosOuParcelasPorBoleto, boletosRetorno, empresas);
        }

        /// <summary>
        /// Keeps only slips whose contract is returned by the contract service, then filters by
        /// status, either from the template rules or from each contract's printing rule.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosDoContrato(List<BoletoDeCobranca> boletos, bool exportacao = false, TemplateEmail templateEmail = null)
        {
            var contratosAgrupados = boletos.GroupBy(g => g.ContratoId).ToList();

            var contratos = this._servicoDeContratoBancario.ObterPor(contratosAgrupados.Select(x => x.Key).ToList(), false, false);

            var boletosRetorno = new List<BoletoDeCobranca>();

            var codigoContratoBoletos = contratos
                .Select(c => c.Codigo)
                .ToList();

            if (this.UtilizarTemplateEmail(templateEmail))
            {
                // A manual selection from an interactive call takes every status except Cancelado
                // and NaoInformado.
                if (!this.ChamadoPeloServico && templateEmail != null && templateEmail.FoiSelecionadoBoletos)
                {
                    var statusParaIginorar = new List<StatusDeBoletoEnum>
                    {
                        StatusDeBoletoEnum.Cancelado,
                        StatusDeBoletoEnum.NaoInformado
                    };

                    boletosRetorno.AddRange(boletos
                        .Where(b => codigoContratoBoletos.Contains(b.ContratoId)
                            && !statusParaIginorar.Contains(b.StatusEnum))
                        .ToList());
                }
                else
                {
                    // The template is reloaded by code when its status list or company links are
                    // empty; the reloaded value is checked for null next.
                    if (!templateEmail.StatusBoletos.Any() || !templateEmail.TemplateEmailVinculoEmpresas.Any())
                        templateEmail = this._servicoDeTemplateEmail.ObterPor(templateEmail.Codigo);

                    // Only statuses marked Selecionado count, cast from StatusId; with a null
                    // template the list is null and no slip passes.
                    var statusBoleto = templateEmail != null
                        ? templateEmail.StatusBoletos.Where(c => c.Selecionado).Select(c => (StatusDeBoletoEnum)c.StatusId).ToList()
                        : null;

                    boletosRetorno.AddRange(boletos
                        .Where(b => codigoContratoBoletos.Contains(b.ContratoId)
                            && statusBoleto != null && statusBoleto.Contains(b.StatusEnum))
                        .ToList());
                }
            }
            else
            {
                foreach (var contrato in contratos)
                {
                    // A service call skips contracts where the bank issues the slip, so their
                    // slips are never returned.
                    if (this.ChamadoPeloServico && contrato.BancoEmiteBoleto)
                        continue;

                    // A contract with ImprimirBoletoSomenteAposConfirmado true and exportacao
                    // false accepts only Confirmado; with exportacao true, or a contract without
                    // that flag, it accepts all five listed statuses.
                    var listaDeStatus = !contrato.ImprimirBoletoSomenteAposConfirmado || exportacao
                        ? new List<StatusDeBoletoEnum>
                        {
                            StatusDeBoletoEnum.Gerado,
                            StatusDeBoletoEnum.Remessa,
                            StatusDeBoletoEnum.Confirmado,
                            StatusDeBoletoEnum.Rejeitado,
                            StatusDeBoletoEnum.NaoReconhecidoPeloBanco
                        }
                        : new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Confirmado };

                    // An interactive call on a confirm-only contract throws when any of its slips
                    // is Gerado or Remessa, even during export. The message lists their
                    // NossoNumero values, and contracts after this one are not processed.
                    if (!this.ChamadoPeloServico && contrato.ImprimirBoletoSomenteAposConfirmado)
                    {
                        var statusNaoConfirmado = new List<StatusDeBoletoEnum>
                        {
                            StatusDeBoletoEnum.Gerado,
                            StatusDeBoletoEnum.Remessa
                        };

                        var boletosNaoConfirmados = boletos
                            .Where(b => b.ContratoId == contrato.Codigo && statusNaoConfirmado.Contains(b.StatusEnum))
                            .ToList();

                        if (boletosNaoConfirmados.Any())
                        {
                            var nossosNumeros = string.Join(",", boletosNaoConfirmados.Select(x => x.NossoNumero));

                            throw new Exception($"Operação não permitida para os boletos de Nosso(s) Número(s) [{nossosNumeros}]!\nO contrato [{contrato.Codigo} - {contrato.Descricao}], só permite imprimir ou enviar por e-mail boletos após confirmados!");
                        }
                    }

                    boletosRetorno.AddRange(boletos
                        .Where(b => b.ContratoId == contrato.Codigo && listaDeStatus.Contains(b.StatusEnum))
                        .ToList());
                }
            }

            return boletosRetorno;
        }

        /// <summary>
        /// Builds one history record per slip and inserts them with one Incluir call; Complete is
        /// called only after that insert returns.
        /// </summary>
        public void GerarHistoricoBoleto(List<BoletoDeCobranca> boletos, bool envioEmail = false, string mensagem = "", TemplateEmail templateEmail = null)
        {
            using (IControleDeTransacao controle = this._controleDeTransacao.Crie())
            {
                var historicos = new List<BoletoDeCobrancaHistorico>();

                boletos.ForEach(b =>
                {
                    // Status, document, situation, environment and API payloads are copied from
                    // the slip. Usuario is "SERVICO - " plus the machine name for service calls,
                    // otherwise the connected user's name. Mensagem and MotivoAlteracao pass
                    // through MaxLength4000.
                    var historico = new BoletoDeCobrancaHistorico
                    {
                        EmpresaId = b.EmpresaId,
                        Status = b.Status,
                        BoletoId = b.Codigo,
                        TipoDocumento = b.TipoDeDocumento,
                        DocContasReceber = b.CodigoDoContasReceber,
                        Situacao = b.Situacao,
                        Data = DateTime.Now,
                        Usuario = this.ChamadoPeloServico ? "SERVICO - " + this._informacoesAmbiente.NomeMaquina : this._usuarioConectado.UserName,
                        Mensagem = mensagem.MaxLength4000(),
                        TipoDeAmbienteEnum = b.TipoDeAmbiente,
                        Obervacao = b.MotivoAlteracao.MaxLength4000(),
                        JsonEnviadoNaApi = b.JsonEnviadoNaApi,
                        JsonRetornoApi = b.JsonRetornoApi
                    };

                    // DataDeEnvio is set only for email sends and otherwise keeps its default.
                    if (envioEmail)
                    {
                        historico.DataDeEnvio = DateTime.Now;
                    }

                    // A template send replaces the caller's message with the template's code and
                    // description; TemplateId falls back to 0 when the template is null.
                    if (this.UtilizarTemplateEmail(templateEmail))
                    {
                        historico.TemplateId = templateEmail?.Codigo.To<int>() ?? 0;
                        historico.Mensagem = $"Envio de boleto por template  [{templateEmail?.Codigo}] - [{templateEmail?.Descricao}]";
                    }

                    historicos.Add(historico);
                });

                this._todosOsBoletoDeCobrancaHistorico.Incluir(historicos);

                controle.Complete();
            }
        }

        /// <summary>
        /// Slips are reloaded by code so ParcelasAgrupadas and status come from the stored state.
        /// Ungrouped slips are exported first, then grouped ones, each with exportacao set to true.
        /// </summary>
        public void ExportarBoletos(List<BoletoDeCobranca> boletoDeCobrancas)
        {
            var boletos = this.ObterPor(boletoDeCobrancas.Select(x => x.Codigo).ToList());

            var boletosSemAgrupamento = boletos.Where(b => !b.ParcelasAgrupadas).ToList();

            if (boletosSemAgrupamento.Any())
            {
                var boletosSemAgrupamentoAtualizados = this.ObterBoletosComDocumentosOuParcelas(
                    boletosSemAgrupamento,
                    null,
                    true,
                    null);

                // Same tuple layout as the grouped path: Item2 slips, Item1 document map, Item3
                // companies.
                var boletosSemAgrupar = boletosSemAgrupamentoAtualizados.Item2;
                var documentosOuParcelasPorBoleto = boletosSemAgrupamentoAtualizados.Item1;
                var empresas = boletosSemAgrupamentoAtualizados.Item3;

                this.ExportarBoletos(boletosSemAgrupar, documentosOuParcelasPorBoleto, empresas);
            }

            var boletosAgrupados = boletos.Where(b => b.ParcelasAgrupadas).ToList();

            // Nothing else to do when no reloaded slip has grouped installments.
            if (!boletosAgrupados.Any())
                return;

            // Passing exportacao true widens confirm-only contracts to all five statuses, but the
            // interactive check on Gerado or Remessa slips still applies.
            var boletosAgrupadosAtualizados = this.ObterBoletosAgrupadosComDocumentosOuParcelas(
                boletosAgrupados,
                null,
                true,
                null);

            var boletosAgrupar = boletosAgrupadosAtualizados.Item2;
            var documentosOuParcelasPorBoletoAgrupado = boletosAgrupadosAtualizados.Item1;
            var empresasAgrupadas = boletosAgrupadosAtualizados.Item3;

            this.ExportarBoletosAgrupados(boletosAgrupar, documentosOuParcelasPorBoletoAgrupado, empresasAgrupadas);
        }
    }
}
