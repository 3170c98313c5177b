/*
 * Serves the print centre's HTTP endpoints: it filters documents, builds billing slips (boletos)
 * from them, registers and queries them online, sends them by e-mail or WhatsApp, streams them as
 * PDF, and loads or saves the billing parameters and filter lookups. Each action resolves its
 * services from the injected IServiceProvider and then runs the permission check. Next it picks
 * the local company with ObterEmpresaLocalSelecionada and expands the client's documents through
 * ObterDocumentosOuParcela before handing them to the boleto service. Any exception ends as a 409
 * Conflict carrying the exception message. Both PDF actions share ObterBoletosPdfsDosDocumentos,
 * and the lookup action assembles its combo lists from several repositories.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.DocumentosImpressao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.DocumentosImpressao
{
    /// <summary>
    /// Every route is "api/DocumentoImpressao/&lt;action&gt;", and [Authorize] requires an
    /// authenticated caller for all of them.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class DocumentoImpressaoController : AppController
    {
        /// <summary>
        /// The only injected dependency; every service is fetched from it on demand inside the
        /// actions, so a service missing from the container fails only the action that asks for it.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each guarded action and read only right after, so it holds no
        /// value between actions.
        /// </summary>
        private IPermissao _permissao;
        public DocumentoImpressaoController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Returns documents for the print centre, merging the general query with a separate query
        /// for type code 30.
        /// </summary>
        [Route("obterPorFiltro"), HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroDocumentoImpressao filtro)
        {
            // Any exception below, including one thrown by the permission check or a service, is
            // turned into a 409 with its message.
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                // The check runs only when IPermissao resolves; the null-conditional call skips it
                // otherwise.
                _permissao?.TemPermisssao(Seguranca.CentroImpressao, TipoDePermissaoEnum.SomenteLeitura);

                // An empty Tipos list is rejected with 400 before any service is called.
                if (!filtro.Tipos.Any())
                    return BadRequest(new MensagemErro<string>("Não foi selecionado nenhum tipo de documento!"));

                var detalheEmpresa = _service.GetRequiredService<IDetalhesDaEmpresa>().Obter();

                // FirstOrDefault yields 0 for an empty filial list, and 0 makes the helper ignore
                // the filial and take the first company of the logged database.
                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada(filtro.CodigosFilial.FirstOrDefault());

                // With multiple branches enabled and no branch chosen, the filter is widened to
                // every branch the user can see, rather than left empty.
                if (!filtro.CodigosFilial.Any() && detalheEmpresa.MultiplasFiliaisAtivada)
                {
                    var filiais = ObterFiliaisUsuario(empresaLocalSelecionada?.BancoDeDados ?? string.Empty);
                    
                    filtro.CodigosFilial = filiais.Select(x => x.Codigo).ToList();
                }

                // Drops the "0" entry, which is the code of the "Não informado" placeholder that
                // ObterDadosAuxiliares puts first in the model combo, so choosing it does not
                // filter by a model with code 0.
                filtro.ModeloNotas = filtro.ModeloNotas.Where(x => x != decimal.Zero.ToString(CultureInfo.InvariantCulture)).ToList();

                var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();
            
                // Starts empty so that a filter holding only type 30 still returns just the
                // results of the second query.
                var documentos = new List<DocumentoImpressao>();
                // Example: Tipos [13, 30] runs this query with [13] and the query below with [30];
                // Tipos [30] skips this block; Tipos holding neither 13, 203 nor 30 returns an
                // empty list.
                if (filtro.Tipos.Contains(13) || filtro.Tipos.Contains(203))
                {
                    // Works on a copy because Tipos is edited next and the original filter is
                    // still needed for the type-30 branch.
                    var filtroCopy = filtro.Copy2();
                    // Removing 30 keeps those documents out of the general query; they come only
                    // from ObterPorLcm below.
                    filtroCopy.Tipos.Remove(30);
                    filtroCopy.PreencherCombos = true;
                    
                    documentos = servicoDeDocumentoImpressao.ObterPor(empresaLocalSelecionada, filtroCopy);
                }

                // Without type 30 the result of the general query is final.
                if (!filtro.Tipos.Contains(30))
                    return Ok(new TodasMensagensRetorno<List<DocumentoImpressao>>(documentos));

                var filtroCopy2 = filtro.Copy2();
                // The second copy keeps only the 30 entries, so ObterPorLcm never sees the other
                // types.
                filtroCopy2.Tipos = filtro.Tipos.Where(x => x.Equals(30)).ToList();

                // Only entries with a positive instalment balance are kept; zero or negative
                // balances are left out of the response.
                var documentosLcm = servicoDeDocumentoImpressao.ObterPorLcm(empresaLocalSelecionada, filtroCopy2)
                    .Where(x => x.SaldoDaParcela > decimal.Zero).ToList();
                
                // The type-30 results are appended after the general ones, so the response lists
                // those first.
                documentos.AddRange(documentosLcm);
            
                return Ok(new TodasMensagensRetorno<List<DocumentoImpressao>>(documentos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds boletos for the selected documents, either grouped or one per document or
        /// instalment, and reports any documents that could not be billed.
        /// </summary>
        [Route("gerarCobranca"), HttpPost]
        public IActionResult GerarCobranca([FromBody] GeracaoBoletoDto geracaoBoletoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                // This action uses the boleto-generation permission entry, at read-only level like
                // every other action here.
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoGerarBoleto, TipoDePermissaoEnum.SomenteLeitura);

                // No filial is passed, so the company is the first one of the logged database; it
                // may be null here.
                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
                var servicoDeDocumento = _service.GetRequiredService<IServicoDeDocumentoImpressao>();
                
                // True only when no document has more than one instalment. Example: Parcelas 1 and
                // 1 give a count of 0, so true; one document with 3 instalments gives a count of
                // 1, so false. The flag tells ObterDocumentosOuParcela how to split the documents.
                var cobrarSeparadamente = geracaoBoletoDto.Documentos.Count(x => x.Parcelas > decimal.One) <= decimal.Zero;

                var documentosOuParcela =
                    servicoDeDocumento.ObterDocumentosOuParcela(empresaLocalSelecionada,
                        geracaoBoletoDto.Documentos, cobrarSeparadamente);

                // Item1 holds the built boletos and Item2 holds the documents that failed.
                Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> dadosGerar;

                // Missing nullable values in the DTO reach the service as their defaults, for
                // example 0 for percentages and DateTime.MinValue for the due date.
                if (geracaoBoletoDto.GerarAgrupado)
                {
                    dadosGerar = servicoDeBoletoDeCobranca.GerarBoletoAgrupado(documentosOuParcela,
                        empresaLocalSelecionada, geracaoBoletoDto.PercentualDesconto.GetValueOrDefault(),
                        geracaoBoletoDto.PercentualMulta.GetValueOrDefault(),
                        geracaoBoletoDto.PercentualJuros.GetValueOrDefault(),
                        geracaoBoletoDto.DataDeVencimento.GetValueOrDefault(),
                        geracaoBoletoDto.GerarAgrupado, geracaoBoletoDto.GerarAgrupadoVencimento,
                        geracaoBoletoDto.ContratoId.GetValueOrDefault());

                    // In grouped mode a non-empty boleto list goes straight back to the client;
                    // salvarBoletoAgrupado is the action that accepts such a list in
                    // BoletosDeCobranca. When the list is empty, the code falls through to the
                    // exception report.
                    if (dadosGerar.Item1.Any())
                        return Ok(new TodasMensagensRetorno<List<BoletoDeCobranca>>(dadosGerar.Item1));
                }
                else
                {
                    dadosGerar = servicoDeBoletoDeCobranca.GerarBoleto(documentosOuParcela,
                        empresaLocalSelecionada, geracaoBoletoDto.PercentualDesconto.GetValueOrDefault(),
                        geracaoBoletoDto.PercentualMulta.GetValueOrDefault(),
                        geracaoBoletoDto.PercentualJuros.GetValueOrDefault(),
                        geracaoBoletoDto.DataDeVencimento.GetValueOrDefault(),
                        geracaoBoletoDto.ContratoId.GetValueOrDefault());
                }

                // Success text travels in the MensagemErro wrapper with status 200; a non-empty
                // exception list is returned with status 200 as well.
                if (!dadosGerar.Item2.Any())
                    return Ok(new MensagemErro<string>("Cobranças geradas com sucesso!"));

                return Ok(new TodasMensagensRetorno<List<DocumentoExcessao>>(dadosGerar.Item2));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }
        
        /// <summary>
        /// Looks up the local companies of the database the user is logged into. A positive filial
        /// selects that branch; 0 or a negative value takes the first company of the database.
        /// Returns null when nothing matches, and callers either pass that on or replace it with a
        /// new EmpresaLocal.
        /// </summary>
        private EmpresaLocal? ObterEmpresaLocalSelecionada(int filial = 0)
        {
            var servicoDeEmpresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();

            var empresas = servicoDeEmpresaLocal.ObterPor(servicoDeEmpresaLocalLogada.BancoDeDados);

            // The int filial is compared with decimal.Zero through implicit conversion, so this is
            // a plain "filial > 0" test. Both branches also require the same BancoDeDados, even
            // though the list was already fetched by it.
            var empresaLocalSelecionada = filial > decimal.Zero
                ? empresas.FirstOrDefault(e => e.BancoDeDados == servicoDeEmpresaLocalLogada.BancoDeDados &&
                                               e.CodigoDaFilial == filial)
                : empresas.FirstOrDefault(e => e.BancoDeDados == servicoDeEmpresaLocalLogada.BancoDeDados);

            return empresaLocalSelecionada;
        }

        /// <summary>
        /// Saves a boleto list sent back by the client, such as the one returned by gerarCobranca
        /// in grouped mode.
        /// </summary>
        [Route("salvarBoletoAgrupado"), HttpPost]
        public IActionResult SalvarBoletoAgrupado([FromBody] GeracaoBoletoDto geracaoBoletoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoRegistrar, TipoDePermissaoEnum.SomenteLeitura);

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
                
                // A null or empty list throws, and the catch below turns that into a 409 with the
                // message.
                if (geracaoBoletoDto.BoletosDeCobranca == null || !geracaoBoletoDto.BoletosDeCobranca.Any())
                    throw new Exception("Nenhum boleto selecionado para gerar!");

                servicoDeBoletoDeCobranca.SalvarBoletoAgrupado(geracaoBoletoDto.BoletosDeCobranca);

                return Ok(new MensagemErro<string>("Cobranças geradas com sucesso!"));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Registers the selected documents' boletos online and returns the per-boleto errors when
        /// there are any.
        /// </summary>
        [Route("registrarCobrancaOnline"), HttpPost]
        public IActionResult RegistrarCobrancaOnline([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoRegistrar, TipoDePermissaoEnum.SomenteLeitura);
                
                // Unlike gerarCobranca, a missing company is replaced by an empty EmpresaLocal, so
                // the services never receive null.
                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();

                var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();

                // This overload takes no split flag, unlike the call in gerarCobranca.
                var documentosOuParcela =
                    servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocalSelecionada, documentos);

                var excecoes = servicoDeBoletoDeCobranca.RegistrarCobrancaOnline(documentosOuParcela);

                if (!excecoes.Any())
                    return Ok(new MensagemErro<string>("Cobranças registrada online com sucesso!"));

                return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(excecoes));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Queries the online state of the selected boletos; the return-processing service is
        /// passed in so the boleto service can use it with the results.
        /// </summary>
        [Route("consultarCobrancaOnline"), HttpPost]
        public IActionResult ConsultarCobrancaOnline([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoRegistrar, TipoDePermissaoEnum.SomenteLeitura);
                
                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
                
                var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();
                
                var servicoDeRetornoDeCobranca = _service.GetRequiredService<IServicoDeRetornoDeCobranca>();

                var documentosOuParcela =
                    servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocalSelecionada, documentos);

                var exceptions = servicoDeBoletoDeCobranca.ConsultarCobrancaOnline(servicoDeRetornoDeCobranca, documentosOuParcela);

                if (!exceptions.Any())
                    return Ok(new MensagemErro<string>("Consulta de cobrança online executada com sucesso"));

                return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(exceptions));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Returns the selected boletos as one PDF download; exportarCobranca does the same under a
        /// different permission entry.
        /// </summary>
        [Route("visualizarCobranca"), HttpPost]
        public IActionResult VisualizarCobranca([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao?.TemPermisssao(Seguranca.CentroImpressaoVisualizar, TipoDePermissaoEnum.SomenteLeitura);

                // The helper throws when nothing is printable, which reaches the catch as a 409.
                var nomeAquivo = ObterBoletosPdfsDosDocumentos(documentos, out var dadosArquivo);

                var contentDispository = new ContentDispositionHeaderValue("attachment");

                Response.Headers[HeaderNames.ContentDisposition] = contentDispository.ToString();
                Response.StatusCode = StatusCodes.Status200OK;

                contentDispository.SetHttpFileName(nomeAquivo);

                // The file result carries the PDF bytes with content type application/pdf and the
                // generated name as the download name.
                return File(dadosArquivo.Conteudo, "application/pdf", nomeAquivo);
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds one PDF from the documents' boletos. It writes the PDF under the system temp
        /// folder, reads it back into dadosArquivo and returns the file name used for the download.
        /// </summary>
        private string ObterBoletosPdfsDosDocumentos(List<DocumentoImpressao> documentos,
            out ArquivoCobranca dadosArquivo)
        {
            // The company may be null here; it is passed on as is to the document and export
            // services.
            var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();
            var documentosOuParcela =
                servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocalSelecionada, documentos);

            var filtroExportacaoBoletoCobranca = _service.GetRequiredService<ITodasAsExportacaoDeBoletoDeCobrancaStream>();

            var servicoDeArquivoCobranca = _service.GetRequiredService<IServicoDeArquivoCobranca>();

            // The same list instance goes to ObterBoletosParaImpressao and to the export, so
            // anything the first call adds reaches the PDF export.
            var relatoriosModeloFatura = new List<RelatorioModeloFatura>();
            var dadosBoletosStreams = servicoDeBoletoDeCobranca.ObterBoletosParaImpressao(documentosOuParcela, relatoriosModeloFatura, false);

            // An empty result throws, so the callers never receive an empty file.
            if (!dadosBoletosStreams.Any())
                throw new Exception("Nenhuma cobrança encontrada disponível para impressão");

            // NextInt64(50000) yields 0 to 49999. Example: 1234 gives "cobrancas1234.pdf" in
            // Path.GetTempPath().
            var numero = Random.Shared.NextInt64(50000);

            var nomeAquivo = $"cobrancas{numero}.pdf";
            var diretorio = Path.Combine(Path.GetTempPath(), nomeAquivo);

            // The export returns the path of the written PDF, and that path, not diretorio, is the
            // one read next.
            var arquivoPdf =
                filtroExportacaoBoletoCobranca.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(dadosBoletosStreams.ToList(), empresaLocalSelecionada, diretorio, relatoriosModelosFaturas: relatoriosModeloFatura);

            dadosArquivo = servicoDeArquivoCobranca.LerArquivo(arquivoPdf);
            return nomeAquivo;
        }

        /// <summary>
        /// Sends the selected boletos by e-mail and lists any per-boleto failures.
        /// </summary>
        [Route("enviarCobrancaPorEmail"), HttpPost]
        public IActionResult EnviarCobrancaPorEmail([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoEnviar, TipoDePermissaoEnum.SomenteLeitura);
                
                // An empty selection returns 200 with a notice and calls no service.
                if (!documentos.Any())
                    return Ok(new TodasMensagensRetorno<string>(
                        "Nenhum documento selecionado para enviar as cobranças por e-mail"));

                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
                
                var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();

                var documentosOuParcela =
                    servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocalSelecionada, documentos);

                // The company, or an empty EmpresaLocal in its place, is passed to the sender as
                // well as to the document expansion.
                var exceptions = servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(empresaLocalSelecionada,
                    documentosOuParcela);

                if (!exceptions.Any())
                    return Ok(new MensagemErro<string>("Cobranças enviados por e-mail"));

                return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(exceptions));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Mirrors the e-mail action but sends through WhatsApp, with the same empty-selection
        /// notice and failure list.
        /// </summary>
        [Route("enviarCobrancaPorWhatsApp"), HttpPost]
        public IActionResult EnviarCobrancaPorWhatsApp([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                
                _permissao?.TemPermisssao(Seguranca.CentroImpressaoEnviar, TipoDePermissaoEnum.SomenteLeitura);
                
                if (!documentos.Any())
                    return Ok(new TodasMensagensRetorno<string>(
                        "Nenhum documento selecionado para enviar as cobranças pelo WhatsApp"));

                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
                
                var servicoDeDocumentoImpressao = _service.GetRequiredService<IServicoDeDocumentoImpressao>();

                var documentosOuParcela =
                    servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocalSelecionada, documentos);

                var exceptions = servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(empresaLocalSelecionada,
                    documentosOuParcela);

                if (!exceptions.Any())
                    return Ok(new MensagemErro<string>("Cobranças enviados por WhatsApp"));

                return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(exceptions));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Same flow as visualizarCobranca but guarded by the export permission entry.
        /// </summary>
        [Route("exportarCobranca"), HttpPost]
        public IActionResult ExportarCobranca([FromBody] List<DocumentoImpressao> documentos)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao?.TemPermisssao(Seguranca.CentroImpressaoExportar, TipoDePermissaoEnum.SomenteLeitura);

                var nomeAquivo = ObterBoletosPdfsDosDocumentos(documentos, out var dadosArquivo);

                var contentDispository = new ContentDispositionHeaderValue("attachment");

                Response.Headers[HeaderNames.ContentDisposition] = contentDispository.ToString();
                Response.StatusCode = StatusCodes.Status200OK;

                contentDispository.SetHttpFileName(nomeAquivo);

                return File(dadosArquivo.Conteudo, "application/pdf", nomeAquivo);
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Tells the client whether interest, discount and due date may be entered by hand for
        /// these documents. No permission check runs here.
        /// </summary>
        [Route("obterParametrosJurosDescontoVencimentoManual"), HttpPost]
        public IActionResult ObterParametrosJurosDescontoVencimentoManual(
            [FromBody] GeracaoBoletoDto geracaoBoletoDto)
        {
            try
            {
                // The branch comes from the first document with a positive FilialCodigo; with
                // none, 0 falls back to the first company of the logged database.
                var filialCodigo = geracaoBoletoDto.Documentos
                    .FirstOrDefault(x => x.FilialCodigo > decimal.Zero)?.FilialCodigo ?? 0;
                
                var empresaLocalSelecionada = ObterEmpresaLocalSelecionada(filialCodigo);

                var servicoDeDocumento = _service.GetRequiredService<IServicoDeDocumentoImpressao>();

                var documentosOuParcela =
                    servicoDeDocumento.ObterDocumentosOuParcela(empresaLocalSelecionada, 
                        geracaoBoletoDto.Documentos);

                var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();

                // All three flags are computed from the same expanded documents, company and
                // contract; a missing ContratoId is sent as 0.
                var jurosManualHabilitado =
                    servicoDeBoletoDeCobranca.JurosManualHabilitado(documentosOuParcela,
                        empresaLocalSelecionada, geracaoBoletoDto.ContratoId.GetValueOrDefault());

                var descontosManualHabilitado =
                    servicoDeBoletoDeCobranca.DescontoManualHabilitado(documentosOuParcela,
                        empresaLocalSelecionada, geracaoBoletoDto.ContratoId.GetValueOrDefault());

                var vencimentoManualHabilitado =
                    servicoDeBoletoDeCobranca.VencimentoManualHabilitado(documentosOuParcela,
                        empresaLocalSelecionada, geracaoBoletoDto.ContratoId.GetValueOrDefault());

                return Ok(new ParametroManualDto()
                {
                    JurosManual = jurosManualHabilitado,
                    DescontoManual = descontosManualHabilitado,
                    VencimentoManual = vencimentoManualHabilitado
                });
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Returns in one response the filter lookups, the billing parameters and the general
        /// configuration that the print screen loads.
        /// </summary>
        [Route("obterParametrosEDadosAuxiliares"), HttpGet]
        public IActionResult ObterParametrosEDadosAuxiliares()
        {
            try
            {
                var dadosAuxiliares = ObterDadosAuxiliares();

                var parametroCobranca = ObterParametrosCobranca();

                var configuracaoGeral = ObterConfiguracaoGeral();

                return Ok(new RetornoDadosViewModel<DocumentoImpressaoFiltroDto, ParametroCobranca, ConfiguracaoGeral>
                    (
                        dadosAuxiliares,
                        parametroCobranca,
                        configuracaoGeral
                    )
                );
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Stores billing parameters, turning the selected type codes into parameter objects before
        /// the save.
        /// </summary>
        [Route("salvarParametro"), HttpPost]
        public IActionResult SalvarParametro([FromBody] ParametroCobranca parametroCobranca)
        {
            try
            {
                var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();

                // Only the types from ObterTiposObjetos are accepted, so it is the valid list for
                // mapping.
                var tiposObjetos = ObterTiposObjetos(todosOsEnumeradores);

                var objetos = new List<ParametroCobrancaObjeto>();

                // A code with no matching available type is skipped without error. Example: Tipos
                // [a, b] where only a is available saves a single object for a. A null Tipos
                // throws and ends as a 409.
                parametroCobranca.Tipos.ForEach(tipo =>
                {
                    var tipoObjeto = tiposObjetos.FirstOrDefault(x => x.Codigo == tipo);

                    if (tipoObjeto == null)
                        return;

                    var parametroObjeto = new ParametroCobrancaObjeto()
                    {
                        ObjetoCodigo = tipoObjeto.Codigo,
                        ObjetoNome = tipoObjeto.Descricao
                    };

                    objetos.Add(parametroObjeto);
                });

                // Copies the company id into the nested boleto parameter so both records share it;
                // a null ParametroBoleto throws here.
                parametroCobranca.ParametroBoleto.EmpresaId = parametroCobranca.EmpresaId;
                // Replaces any objects sent by the client with the ones rebuilt from Tipos.
                parametroCobranca.Objetos = objetos;

                var servicoDeParametroDeCobranca = _service.GetRequiredService<IServicoDeParametroDeCobranca>();

                servicoDeParametroDeCobranca.Salvar(parametroCobranca);

                return Ok(new MensagemErro<string>("Parâmetros gravados com sucesso"));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Loads the billing parameters of one company, sent as a bare integer in the body, or
        /// builds a default record when none is stored.
        /// </summary>
        [Route("obterParametrosDaEmpresa"), HttpPost]
        public IActionResult ObterParametrosDaEmpresa([FromBody] int empresaId)
        {
            try
            {
                var servicoDeParametroDeCobranca = _service.GetRequiredService<IServicoDeParametroDeCobranca>();

                // GetService lets a missing user service through, so the user name may be null
                // below.
                var usuario = _service.GetService<IUsuarioConectado>();
                
                var parametro = servicoDeParametroDeCobranca.ObterPreferindoComputador(empresaId, usuario?.UserName);
                if (parametro == null)
                {
                    // The nested ParametroBoleto initializer has no new, so it sets properties on
                    // the instance that the ParametroCobranca constructor left there; if that
                    // instance were null, this would throw and end as a 409.
                    parametro = new ParametroCobranca()
                    {
                        EmpresaId = empresaId,
                        Computador = Environment.MachineName,
                        Usuario = usuario?.UserName,
                        ParametroBoleto =
                        {
                            EmpresaId = empresaId,
                            UsuarioNome = usuario?.UserName,
                            Computador = Environment.MachineName,
                            Data = DateTime.Today
                        },
                    };
                }
                
                // Tipos mirrors the codes of the stored objects and stays null when Objetos is
                // null, which includes the default record unless its constructor fills Objetos.
                parametro.Tipos = parametro.Objetos?.Select(x => x.ObjetoCodigo).ToList();
                
                return Ok(new TodasMensagensRetorno<ParametroCobranca>(parametro));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        private ConfiguracaoGeral ObterConfiguracaoGeral()
        {
            var todasAsConfiguracaoGerais = _service.GetRequiredService<IServicoDeConfiguracoesGerais>();

            var configuracaoGeral = todasAsConfiguracaoGerais.Obter();
            return configuracaoGeral;
        }

        /// <summary>
        /// Reads the current user's billing parameters for the logged company, preferring a record
        /// tied to this machine name. When no record exists, it falls back to a new default that
        /// has only the outgoing-invoice type. Objects and the boleto parameter are then always
        /// reloaded from their own repositories.
        /// </summary>
        private ParametroCobranca ObterParametrosCobranca()
        {
            var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();

            var usuario = _service.GetRequiredService<IUsuarioConectado>();

            var todosOsParametroCobranca = _service.GetRequiredService<ITodosOsParametroCobranca>();

            var todosOsParametroCobrancaObjeto = _service.GetRequiredService<ITodosOsParametroCobrancaObjeto>();

            var todosOsParametroCobrancaBoleto = _service.GetRequiredService<ITodosOsParametroCobrancaBoleto>();

            var informacoesAmbiente = _service.GetRequiredService<IInformacoesAmbiente>();

            // Unlike obterParametrosDaEmpresa, this overload also passes the environment's machine
            // name, and a missing company becomes id 0.
            var parametroCobranca = todosOsParametroCobranca.ObterPreferindoComputador(empresaLocalSelecionada?.Codigo ?? 0
                , usuario.UserName, informacoesAmbiente.NomeMaquina) ?? new ParametroCobranca
            {
                EmpresaId = empresaLocalSelecionada?.Codigo ?? 0,
                Computador = informacoesAmbiente.NomeMaquina,
                Usuario = usuario.UserName,
                Tipos = new List<int>() { TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida.To<int>() }
            };

            // Loaded by the parameter's Id, so a new default record is queried with its unsaved
            // Id.
            parametroCobranca.Objetos = todosOsParametroCobrancaObjeto.ObterPor(parametroCobranca.Id);

            parametroCobranca.ParametroBoleto = todosOsParametroCobrancaBoleto.ObterPor(empresaLocalSelecionada?.Codigo ?? 0
                , usuario.UserName);

            // Tipos is rebuilt from the loaded objects, so the returned codes always match
            // Objetos, replacing the default list set above.
            parametroCobranca.Tipos = parametroCobranca.Objetos.Select(x => x.ObjetoCodigo).ToList();
            
            return parametroCobranca;
        }

        /// <summary>
        /// Assembles the combo lists for the print-centre filter, all scoped to the logged
        /// company's database. Most lists get a placeholder at index 0 for the "no value" choice.
        /// </summary>
        private DocumentoImpressaoFiltroDto ObterDadosAuxiliares()
        {
            var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();

            var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();

            var todasAsFormasDePagamento = _service.GetRequiredService<ITodasAsFormasDePagamento>();

            var todosOsModeloDeDocumentoDoSap = _service.GetRequiredService<ITodosOsModeloDeDocumentoDoSap>();

            var todosOsSboEstado = _service.GetRequiredService<ITodosOsSboEstado>();

            var todosOsSboProjeto = _service.GetRequiredService<ITodosOsSboProjeto>();

            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();

            var todosOsGrupoParceiro = _service.GetRequiredService<ITodosOsGrupoParceiro>();

            // A null company passes a null database name to the repositories below; their handling
            // of null is their own.
            var empresasLocais = servicoDeEmpresaLocal.ObterPor(empresaLocalSelecionada?.BancoDeDados);

            var filiaisUsuario = ObterFiliaisUsuario(empresaLocalSelecionada?.BancoDeDados ?? string.Empty);

            var tiposObjetos = ObterTiposObjetos(todosOsEnumeradores);
            var formasPagamento = todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento, MeiosDaFormaDePagamento.Boleto, empresaLocalSelecionada?.BancoDeDados);
            var modelos = todosOsModeloDeDocumentoDoSap.ObterTodosPor(empresaLocalSelecionada?.BancoDeDados);
            var ufs = todosOsSboEstado.ObterTodosPor(empresaLocalSelecionada?.BancoDeDados);
            var projetos = todosOsSboProjeto.ObterTodosPor(empresaLocalSelecionada?.BancoDeDados);

            // Branch codes are sent as strings; the "0" placeholder inserted next matches the
            // value that ObterEmpresaLocalSelecionada treats as no branch.
            var filiais = filiaisUsuario.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.NomeDaEmpresa
            }).ToList();
            
            filiais.Insert(0, new DadosParaCombo()
            {
                Codigo = "0",
                Descricao = "Todas as Filiais",
            });
            
            // Only payment forms of type receipt paid by boleto are offered.
            var formas = formasPagamento.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo,
                Descricao = x.Descricao
            }).ToList();
            
            // The text-keyed combos use "" as the placeholder code, while the numeric branch and
            // model combos use "0".
            formas.Insert(0, new DadosParaCombo()
            {
                Codigo = "",
                Descricao = "Não informada",
            });
            
            var projetosCombo = projetos.Select(x => new DadosParaCombo()
            {
                Codigo = x.PrjCode,
                Descricao = x.PrjName
            }).ToList();
            
            projetosCombo.Insert(0, new DadosParaCombo()
            {
                Codigo = "",
                Descricao = "Não informado",
            });
            
            var ufsCombo = ufs.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo,
                Descricao = x.Nome
            }).ToList();
            
            ufsCombo.Insert(0, new DadosParaCombo()
            {
                Codigo = "",
                Descricao = "Não informada",
            });
            
            // A fixed three-way status choice with codes 0, 1 and 2; it comes from no repository.
            var boletos = new List<DadosParaCombo>()
            {
                new DadosParaCombo()
                {
                    Codigo = 0.ToString(),
                    Descricao = "Não Definido"
                },
                new DadosParaCombo()
                {
                    Codigo = 1.ToString(),
                    Descricao = "Gerados"
                },
                new DadosParaCombo()
                {
                    Codigo = 2.ToString(),
                    Descricao = "Não Gerados"
                },
            };
            
            var modelosCombo = modelos.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Nome
            }).ToList();
            
            // This "0" is the value that ObterPorFiltro strips from ModeloNotas.
            modelosCombo.Insert(0, new DadosParaCombo()
            {
                Codigo = "0",
                Descricao = "Não informado",
            });

            // Partner groups are read without the database name, unlike the other lookups.
            var grupoParceiro = todosOsGrupoParceiro.ObterTodos();
            var grupoParceiroCombo = grupoParceiro.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Nome
            }).ToList();
            grupoParceiroCombo.Insert(0, new DadosParaCombo()
            {
                Codigo = "",
                Descricao = "Não informado",
            });

            var documentoImpressaoFiltroDto = new DocumentoImpressaoFiltroDto()
            {
                Tipos = tiposObjetos.Select(x => new DadosParaCombo()
                {
                    Codigo = x.Codigo.ToString(),
                    Descricao = x.Descricao
                }).ToList()
                , Boletos = boletos
                , Filiais = filiais
                , Modelos = modelosCombo
                , Ufs = ufsCombo
                , FormasPagamento = formas
                , Projetos = projetosCombo
                , EmpresasLocais = empresasLocais.Select(x => new DadosParaCombo()
                    {
                        Codigo = x.Codigo.To<string>(),
                        Descricao = x.NomeDaEmpresa
                    })
                    .ToList()
                , GruposParceiro = grupoParceiroCombo
            };

            return documentoImpressaoFiltroDto;
        }

        /// <summary>
        /// Returns the branches the connected user may use in the given database. It returns an
        /// empty list when no branch service is registered, and passes a null user name on when
        /// there is no connected user.
        /// </summary>
        private List<Filial> ObterFiliaisUsuario(string bancoDeDados)
        {
            var usuarioConectado = _service.GetService<IUsuarioConectado>();

            var servicoDeFilial = _service.GetService<IServicoDeFilial>();

            if (servicoDeFilial == null)
                return new List<Filial>();

            return servicoDeFilial.ObterPorUsuario(usuarioConectado?.UserName, bancoDeDados);
        }

        /// <summary>
        /// Lists the document types the billing screens offer. Only outgoing invoices and manual
        /// ledger entries pass, and they keep the order that ObterTodos returns. It is static, and
        /// the enumerator service is passed in.
        /// </summary>
        private static List<ObjetoDeDocumento> ObterTiposObjetos(ITodosOsEnumeradores todosOsEnumeradores)
        {
            var tiposObjetosDisponiveis = new List<TipoDeDocumentoDeBoletoEnum>()
            {
                TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida,
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
            };

            var listaDeObjetos = new List<ObjetoDeDocumento>();

            var tiposDeObjetos = todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>()
                .Where(x => tiposObjetosDisponiveis.Contains(x.ID)).ToList();
            tiposDeObjetos.ForEach(t =>
            {
                // Codigo is the enum's integer value, the same number that the client sends back
                // in Tipos.
                var sboObjeto = new ObjetoDeDocumento()
                {
                    Codigo = (int)t.ID,
                    Descricao = t.Description
                };

                listaDeObjetos.Add(sboObjeto);
            });
            return listaDeObjetos;
        }
    }
}
