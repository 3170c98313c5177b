/*
 * Turns documents into boletos, fills display names on listed boletos, and converts a search
 * filter into an ordered list of filter objects. The filter objects are service fields that are
 * reconfigured on every call, so their settings are shared across calls. Generation loads
 * companies, contracts, charge parameters, installments, partners and documents once, then
 * processes each document on its own. A failure can be logged and skipped, recorded as an
 * exception, or rethrown, depending on how the generation was called. Recurring charges are
 * registered once, after the loop over documents ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Dominio.Sbo.Municipios;

using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Writes display text into each boleto in place. It does nothing when the list is empty or
        /// when preencherCobos is false. Each lookup set is loaded once per call and matched in
        /// memory inside the loop, so the number of queries does not grow with the number of
        /// boletos.
        /// </summary>
        private void PreencherCombo(List<BoletoDeCobranca> boletos, bool preencherCobos)
        {
            if (!boletos.Any()) return;

            if (preencherCobos)
            {
                // Ids are not deduplicated here, so each repeated company id is passed to the
                // service as it stands.
                List<int> empresaIds = boletos.Select(x => x.EmpresaId).ToList();
                List<CobrancaBancaria.Empresa.EmpresaLocal> empresasLocal =
                    _servicoDeEmpresaLocal.ObterPor(empresaIds);
                List<BoletoDeCobrancaSituacao> situacoesBoleto = _todasAsBoletoDeCobrancaSituacao.ObterTodos();
                // The null argument is passed as is, and the resulting project list is matched
                // against every boleto's Projeto code.
                List<Sbo.Projetos.SboProjeto> projetos =
                    _todosOsSboProjeto.ObterTodosPor(null);
                // A boleto is kept only when RetornaSomenteNumeros returns a non-empty string for
                // its code. Codes are grouped by their raw text, and each group key is then passed
                // through RetornaSomenteNumeros, so the query receives the converted codes, not
                // the raw ones.
                List<string> codigosMunicipios =
                    boletos.Where(x => !String.IsNullOrEmpty(x.CodigoMunicipioCobranca?.RetornaSomenteNumeros()))
                        .GroupBy(p => p.CodigoMunicipioCobranca)
                        .Select(k => k.Key.RetornaSomenteNumeros())
                        .ToList();
                List<Municipio> municipiosCobranca =
                    _todosOsMunicipios.ObterTodosPor(codigosMunicipios);
                List<SboEstado> estadosCobranca = _todosOsSboEstado.ObterTodosPor();
                // Starts empty so that the contract lookup in the loop returns null for every
                // boleto when no boleto has a positive contract id.
                var contratos = new List<ContratrosBancario.ContratoBancario>();

                // Only positive contract ids are used, with duplicates removed by the grouping.
                // The contract service is called only when at least one id remains.
                List<int> contratosIds = boletos.Where(c => c.ContratoId > 0).GroupBy(f => f.ContratoId)
                    .Select(x => x.Key).ToList();
                if (contratosIds.Any())
                {
                    contratos = _servicoDeContratoBancario.ObterPor(contratosIds);
                }

                // The Where is lazy, so it is evaluated again for each boleto inside the loop
                // below.
                IEnumerable<BoletoDeCobranca> projects = boletos.Where(x => !string.IsNullOrEmpty(x.Projeto));
                boletos.ForEach(d =>
                {
                    CobrancaBancaria.Empresa.EmpresaLocal empresaLocal =
                        empresasLocal.FirstOrDefault(f => f.Codigo == d.EmpresaId);
                    ContratrosBancario.ContratoBancario contrato =
                        contratos.FirstOrDefault(f => f.Codigo == d.ContratoId);
                    Sbo.Projetos.SboProjeto projeto =
                        projetos.FirstOrDefault(p => p.PrjCode == d.Projeto);
                    BoletoDeCobrancaSituacao situacao =
                        situacoesBoleto.FirstOrDefault(p => p.Id == d.Situacao);
                    SboEstado estado = estadosCobranca.FirstOrDefault(p => p.Codigo == d.UfCobranca);
                    // Compares the municipality code as text with the boleto's trimmed raw code,
                    // not with the converted code used in the query. For example, " 3550308 "
                    // matches a Codigo of 3550308, but a raw code containing punctuation does not
                    // match.
                    Municipio municipio =
                        municipiosCobranca.FirstOrDefault(p => p.Codigo.ToString() == d.CodigoMunicipioCobranca?.Trim());
                    // The boleto being processed is itself in projects whenever its Projeto is
                    // non-empty, so this match is found in that case.
                    BoletoDeCobranca projecto =
                        projects.FirstOrDefault(p => p.Projeto.ToString() == d.Projeto?.ToString());

                    // Each display field uses the form "Codigo - Name", and it becomes an empty
                    // string when no match was found.
                    d.Empresa = empresaLocal != null ? $"{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}" : string.Empty;
                    d.Contrato = contrato != null ? $"{contrato.Codigo} - {contrato.Descricao}" : string.Empty;
                    d.ProjetoNome = projeto != null ? projeto.PrjCode + " - " + projeto.PrjName : string.Empty;
                    d.UfCobrancaNome = estado == null ? string.Empty : $"{estado.Nome}";
                    d.MunicipioCobranca = municipio?.Nome ?? string.Empty;
                    d.SituacaoNome = situacao?.Descricao ?? string.Empty;
                    // A non-empty Projeto is written back unchanged. An empty Projeto has no match
                    // in projects, so it becomes null.
                    d.Projeto = projecto?.Projeto;
                });
            }
        }

        /// <summary>
        /// Returns the filters in a fixed order, adding each one only when its criterion is set,
        /// except for the row limit. A null filtro gives an empty list. The filters are shared
        /// field instances whose properties are overwritten here, so a later call also changes the
        /// filters in a list returned earlier.
        /// </summary>
        private List<IFiltraBoletoCobranca> ObterListaDeFiltros(FiltroBoletoCobranca filtro)
        {
            var listaIFiltroBoletoCobranca = new List<IFiltraBoletoCobranca>();

            if (filtro == null) return listaIFiltroBoletoCobranca;

            // Builds the company id set. When a database name is given, that database's companies
            // are kept: only the requested ids if any were requested, otherwise all of them.
            // Requested ids not yet present are then appended. Example: the database holds
            // companies 1, 2 and 3, and EmpresaIds is {2, 9}; the result is [2, 9]. The filter is
            // still added when the result is empty.
            if (filtro.EmpresaIds.Any() || !string.IsNullOrEmpty(filtro.BancoDeDadosEmpresa))
            {
                var idsEmpresas = new List<int>();

                if (!string.IsNullOrEmpty(filtro.BancoDeDadosEmpresa))
                {
                    List<CobrancaBancaria.Empresa.EmpresaLocal> empresasLocal =
                        _servicoDeEmpresaLocal.ObterPor(filtro.BancoDeDadosEmpresa);

                    if (filtro.EmpresaIds.Any())
                    {
                        idsEmpresas.AddRange(empresasLocal.Where(e => filtro.EmpresaIds.Contains(e.Codigo))
                            .Select(x => x.Codigo));
                    }
                    else if (empresasLocal.Any())
                    {
                        idsEmpresas.AddRange(empresasLocal.Select(x => x.Codigo));
                    }
                }

                if (filtro.EmpresaIds.Any())
                {
                    idsEmpresas.AddRange(filtro.EmpresaIds.Where(e => !idsEmpresas.Contains(e)));
                }

                _filtraBoletoCobrancaPorEmpressaId.EmpresaIds = idsEmpresas;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorEmpressaId);
            }

            if (filtro.IdsDoDocumento.Any())
            {
                _filtraBoletoCobrancaPorIdDocumento.IdsDoDocumento = filtro.IdsDoDocumento;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorIdDocumento);
            }

            // Always added, even when LimitarLinha keeps its default value.
            _filtraBoletoCobrancaPorLimitarLinha.LimiteRegistro = filtro.LimitarLinha;
            listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorLimitarLinha);

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtraBoletoCobrancaPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorParceiro);
            }

            if (filtro.ContratoId > 0)
            {
                _filtraBoletoCobrancaPorContrato.ContratoId = filtro.ContratoId;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorContrato);
            }

            if (filtro.ContratoIds.Any())
            {
                _filtraBoletoCobrancaPorContratos.ContratoIds = filtro.ContratoIds;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorContratos);
            }

            if (filtro.ParcelaId > 0)
            {
                // The single parcel id is wrapped in a list, because the parcel filter takes a
                // list of ids.
                _filtraBoletoCobrancaPorParcela.ParcelaIds = new List<int> {filtro.ParcelaId};
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorParcela);
            }

            // Either bound alone activates the date filter, and the missing bound is passed on as
            // null. The same applies to the issue, entry and payment date ranges below.
            if (filtro.VencimentoInicio != null || filtro.VencimentoFinal != null)
            {
                _filtraBoletoCobrancaPorVencimento.DataDeInicio = filtro.VencimentoInicio;
                _filtraBoletoCobrancaPorVencimento.DataDeTermino = filtro.VencimentoFinal;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorVencimento);
            }

            if (filtro.EmissaoInicio != null || filtro.EmissaoFinal != null)
            {
                _filtraBoletoCobrancaPorEmissao.DataDeInicio = filtro.EmissaoInicio;
                _filtraBoletoCobrancaPorEmissao.DataDeTermino = filtro.EmissaoFinal;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorEmissao);
            }

            if (filtro.LancamentoInicio != null || filtro.LancamentoFinal != null)
            {
                _filtraBoletoCobrancaPorLancamento.DataDeInicio = filtro.LancamentoInicio;
                _filtraBoletoCobrancaPorLancamento.DataDeTermino = filtro.LancamentoFinal;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorLancamento);
            }

            if (filtro.StatusIds.Any())
            {
                _filtraBoletoCobrancaPorStatus.StatusIds = filtro.StatusIds;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorStatus);
            }

            if (filtro.SituacaoIds.Any())
            {
                _filtraBoletoCobrancaPorSituacaoIds.SituacaoIds = filtro.SituacaoIds;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorSituacaoIds);
            }

            if (filtro.NossosNumeros.Any())
            {
                _filtraBoletoCobrancaPorNossoNumero.NossoNumero = filtro.NossosNumeros;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorNossoNumero);
            }

            if (filtro.TxIdsPix.Any())
            {
                _filtraBoletoCobrancaPorTxIdsPix.TxIdsPix = filtro.TxIdsPix;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorTxIdsPix);
            }

            if (!string.IsNullOrEmpty(filtro.SerialNota))
            {
                _filtraBoletoCobrancaPorSerialNota.SerialNota = filtro.SerialNota;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorSerialNota);
            }

            if (filtro.NumerosSerial.Any())
            {
                _filtraBoletoCobrancaPorNumerosSerial.NumerosSerial = filtro.NumerosSerial;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorNumerosSerial);
            }

            if (!string.IsNullOrEmpty(filtro.Projeto))
            {
                _filtraBoletoCobrancaPorProjeto.Projeto = filtro.Projeto;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorProjeto);
            }

            if (filtro.NumerosDeControles.Any())
            {
                _filtraBoletoCobrancaPorNumeroDeControle.NumerosDeControle = filtro.NumerosDeControles;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorNumeroDeControle);
            }

            if (filtro.TiposCobranca.Any())
            {
                _filtraBoletoCobrancaPorTipoCobranca.TiposCobranca = filtro.TiposCobranca;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorTipoCobranca);
            }

            // Added only for a positive skip count, so zero or a negative value disables it.
            if (filtro.PularLinhas > 0)
            {
                _filtraBoletoCobrancaPorTotalPaginados.RegistrosPaginados = filtro.PularLinhas;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorTotalPaginados);
            }

            if (filtro.NaoImprimirBoletoRenegociacao)
            {
                // This filter has no parameter and is added only when the flag is true.
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorNaoImprimirBoletoRenegociacao);
            }

            if (!string.IsNullOrEmpty(filtro.UfCobranca))
            {
                _filtraBoletoCobrancaPorUfCobranca.UfCobranca = filtro.UfCobranca;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorUfCobranca);
            }

            if (!string.IsNullOrEmpty(filtro.CodigoMunicipioCobranca))
            {
                _filtraBoletoCobrancaPorCodigoMunicipioCobranca.CodigoMunicipioCobranca = filtro.CodigoMunicipioCobranca;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorCodigoMunicipioCobranca);
            }

            if (filtro.DataDoPagamentoInicio != null || filtro.DataDoPagamentoFinal != null)
            {
                _filtraBoletoCobrancaPorDataDoPagamento.DataDeInicio = filtro.DataDoPagamentoInicio;
                _filtraBoletoCobrancaPorDataDoPagamento.DataDeTermino = filtro.DataDoPagamentoFinal;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorDataDoPagamento);
            }

            if (!string.IsNullOrEmpty(filtro.MeioDePagamento))
            {
                _filtraBoletoCobrancaPorMeioDePagamento.MeioDePagamento = filtro.MeioDePagamento;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorMeioDePagamento);
            }

            if (filtro.NumerosNfse.Any())
            {
                _filtraBoletoCobrancaPorNumerosNfse.NumerosNfse = filtro.NumerosNfse;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorNumerosNfse);
            }
                
            // Ordering is applied only when a type other than Nenhum is chosen.
            if (filtro.TipoOrdenacao != TipoOrdenacaoEnum.Nenhum)
            {
                _filtraBoletoCobrancaPorOrder.TipoOrdenacao = filtro.TipoOrdenacao;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorOrder);
            }

            if (filtro.DocumentosIds.Any())
            {
                _filtraBoletoCobrancaPorDocumentosIds.DocumentosIds = filtro.DocumentosIds;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorDocumentosIds);
            }

            if (!string.IsNullOrEmpty(filtro.InscricaoParceiro))
            {
                _filtraBoletoCobrancaPorInscricaoParceiro.InscricaoParceiro = filtro.InscricaoParceiro;
                listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorInscricaoParceiro);
            }

            // Process is the last filter, and NaoInformado returns the list without it.
            if (filtro.Processo == ProcessoDoServicoEnum.NaoInformado) return listaIFiltroBoletoCobranca;

            _filtraBoletoCobrancaPorProcesso.ProcessoDoServico = filtro.Processo;
            listaIFiltroBoletoCobranca.Add(_filtraBoletoCobrancaPorProcesso);

            return listaIFiltroBoletoCobranca;
        }

        /// <summary>
        /// Returns the boletos generated for all documents, together with the per-document
        /// exceptions. The exceptions are collected only when not called from the service.
        /// </summary>
        public Tuple<List<BoletoDeCobranca>, List<CobrancaBancaria.DocumentosImpressao.DocumentoExcessao>> GerarBoleto(
            List<DocumentoOuParcela> documentos,
            CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, decimal descontoDoBoleto = 0, decimal multaDoBoleto = 0, decimal jurosDoBoleto = 0,
            DateTime dataDeVencimento = default, int contratoId = 0, bool chamadoPeloServico = false,
            Action<int, string> barraProgresso = null)
        {
            // Stored on the instance before any other work, so that the error handling below reads
            // this call's value.
            ChamadoPeloServico = chamadoPeloServico;
            var listaRetorno = new List<BoletoDeCobranca>();
            var listaDocumentoExcessao = new List<CobrancaBancaria.DocumentosImpressao.DocumentoExcessao>();
            // When this returns a contract, the company contracts are not loaded and an empty list
            // is passed on instead.
            ContratrosBancario.ContratoBancario contratoProvisorio = _servicoDeContratoBancario.ObterPor(contratoId, true);
            List<CobrancaBancaria.Empresa.EmpresaLocal> empresasLocais = ObterEmpresasDosDocumentos(documentos, empresaLocal);
            List<ContratrosBancario.ContratoBancario> contratoEmpresaLocais = contratoProvisorio == null
                ? ObterContratoDasEmpresas(empresasLocais)
                : new List<ContratrosBancario.ContratoBancario>();
            // Charge parameters are fetched for every company found and for the connected user's
            // name.
            List<ParametrosCobranca.ParametroCobranca> parametrosCobrancas =
                _servicoDeParametroDeCobranca.ObterPor(empresasLocais.Select(x => x.Codigo).ToList(),
                    _usuarioConectado.UserName);
            // Installments, partners and SAP documents are loaded in batches before the loop, and
            // each document is then matched against these lists.
            List<ParcelaDoDocumentoDoSap> listaDeParcelaDoDocumentoDoSap =
                ObterParcelasDosDocumentosDoSap(documentos, empresaLocal);
            List<Parceiro> parceiros = ObterParceirosDosDocumentos(documentos, empresaLocal);
            List<DocumentoDoSap> documentosDoSap = ObterDocumentosDoSap(documentos, empresaLocal);
            var cont = 0;
            foreach (DocumentoOuParcela documento in documentos)
            {
                // Starts empty, so a document that fails adds no boletos, and the PDF step
                // receives an empty list for it.
                List<BoletoDeCobranca> boletosDeCobrancas = new();
                // A 1-based position is passed to the progress callback. For example, the third
                // document reports 3.
                cont++;
                
                string mensagem =
                    $"Gerando os titulos do Documento {documento.TipoDeDocumentoEnum.GetDescription()} - {documento.DocumentoId} - Serial {documento.SerialDaNota}";
                barraProgresso?.Invoke(cont, mensagem);
                // The progress message is also sent through the error log delegate, with null as
                // the second argument.
                LogDeErroServico?.Invoke(mensagem, null);
                Parceiro parceiro = parceiros.FirstOrDefault(x => x.Codigo == documento.ParceiroCodigo);

                try
                {
                    boletosDeCobrancas = GerarPeloDocumento(empresasLocais, documento, parametrosCobrancas,
                        contratoEmpresaLocais, listaDeParcelaDoDocumentoDoSap,
                        documentosDoSap, parceiro, descontoDoBoleto,
                        multaDoBoleto, jurosDoBoleto, dataDeVencimento, contratoProvisorio).ToList();
                }
                catch (Exception ex)
                {
                    // Failed documents are marked as generation errors in the SAP documents,
                    // except for manual journal entries, standalone boletos and
                    // NfseSemQueryNfseException.
                    var tipoDeDocumentoDeBoletoEnums = new List<TipoDeDocumentoDeBoletoEnum>()
                    {
                        TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso
                    };

                    if (!tipoDeDocumentoDeBoletoEnums.Contains(documento.TipoDeDocumentoEnum) &&
                        ex is not NfseSemQueryNfseException)
                    {
                        _todosOsDocumentosDoSap.AtualizarComoErroGeracaoBoleto(empresaLocal,
                            new List<DocumentoOuParcela> { documento });
                    }
                    
                    // An exception entry is kept only outside the service. Inside the service, the
                    // failure goes only to the log.
                    if (!ChamadoPeloServico)
                    {
                        CobrancaBancaria.DocumentosImpressao.DocumentoExcessao  documentoExcessao =
                            ObterDocumentoExcessao(documento, ex);
                        listaDocumentoExcessao.Add(documentoExcessao);
                    }
                    
                    LogDeErroServico?.Invoke($"Erro: {ex.Message}, Documento :{documento.DocumentoId}", null);
                    // The error is rethrown only for an interactive call without a progress
                    // callback. In that case the boletos already gathered for earlier documents
                    // are not returned, and recurring registration does not run. With a callback
                    // or from the service, the loop continues with the next document.
                    if (barraProgresso == null && !ChamadoPeloServico) throw;
                }

                // Runs after each document whether it succeeded or failed. After a failure it
                // receives the empty list.
                GerarPdfDoBoletoSeNecessario(boletosDeCobrancas);

                listaRetorno.AddRange(boletosDeCobrancas);
            }

            // Runs once, over the boletos of every document that succeeded.
            RegistrarCobrancasRecorrentesSeNecessario(listaRetorno);

            var tupleRetorno =
                new Tuple<List<BoletoDeCobranca>, List<CobrancaBancaria.DocumentosImpressao.DocumentoExcessao>>(listaRetorno, listaDocumentoExcessao);

            return tupleRetorno;
        }
    }
}
