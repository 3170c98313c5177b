/*
 * Exposes an authenticated HTTP API for bank collection slips: searching them, registering,
 * consulting and changing them online, sending them by e-mail or WhatsApp, cancelling them,
 * applying bulk edits, and exporting them as PDF or zipped XML. Every action gets its services
 * from the injected provider at call time. It runs a permission check on the shared _permissao
 * field, hands the slips from the request DTO to IServicoDeBoletoDeCobranca, and turns any thrown
 * exception into a 409 Conflict carrying the message. Bulk operations handle one slip at a time
 * and collect each failure as a BoletoExcecao. A 200 response therefore carries either a success
 * text or that list of per-slip errors. File exports write into the system temp folder, read the
 * bytes back through IServicoDeArquivoCobranca and delete the intermediate files they track.
 */
using TortaRia.Web.API.Models;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using System.IO.Compression;
using System.Net;
using IPermissao = MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.TitulosBancarios;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.Municipios;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.TitulosBancario;

/// <summary>
/// Routed under api/TituloBancario and requires an authenticated user. No dependency except the
/// service provider comes through the constructor; each action resolves what it needs itself.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class TituloBancario : Apps.AppController
{
    /// <summary>
    /// Scoped provider for the current request. Every service below is resolved from it when an
    /// action runs, so registration lifetimes decide which instances are shared within one request.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Overwritten at the start of each action that checks permissions, so it only holds the
    /// permission service resolved by the latest call. No code here reads it outside the action
    /// that set it.
    /// </summary>
    private IPermissao _permissao;

    /// <summary>
    /// Stores the provider only. No resolution happens here, so a missing registration shows up in
    /// the first action that needs it, inside that action's try block.
    /// </summary>
    public TituloBancario(IServiceProvider service)
    {
        _service = service;
    }

    /// <summary>
    /// Returns the slips that match the filter, restricted to the companies of the user's branches
    /// when the client asks for all companies.
    /// </summary>
    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] FiltroBoletoCobranca filtro)
    {
        try
        {
            // GetService returns null when no IPermissao is registered, and the null-conditional
            // call then does nothing. Any exception thrown by the check is caught below and sent
            // back as 409.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloBan, TipoDePermissaoEnum.SomenteLeitura);
            
            // Set to true on every request, whatever the client sent.
            filtro.PreencherCobos = true;
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var filiaisIdsUsuario = ObterFiliaisUsuario(empresaLocalLogada);
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresas = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
          
            // -1 is the "Todas" value that ObterDadosAuxiliaresFiltro puts at the top of the
            // company combo. It is replaced by the codes of the companies whose branch the user
            // can access. Example: user branches [1, 3] and companies {10→branch 1, 11→branch 2,
            // 12→branch 3} give EmpresaIds = [10, 12]. An empty list yields 0 from FirstOrDefault
            // and is left as it is. A null list throws and becomes a 409.
            if (filtro.EmpresaIds.FirstOrDefault() == -1)
                filtro.EmpresaIds = empresas.Where(x => filiaisIdsUsuario.Contains(x.CodigoDaFilial)).Select(x => x.Codigo)
                    .ToList();

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var boletosDeCobranca = servicoDeBoletoDeCobranca.ObterPor(filtro);
            return Ok(new TodasMensagensRetorno<List<BoletoDeCobranca>>(boletosDeCobranca));
        }
        catch (Exception e)
        {
            // Every failure, including validation messages thrown deliberately above, reaches the
            // client as 409 Conflict with only the exception message.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Maps the connected user to the codes of the branches they may use in the logged database. If
    /// IServicoDeFilial is not registered, the result is an empty list. An "all companies" filter
    /// then resolves to no companies at all. A missing IUsuarioConectado passes a null user name to
    /// ObterPorUsuario.
    /// </summary>
    private List<int> ObterFiliaisUsuario(IEmpresaLocalLogada empresaLocalLogada)
    {
        var usuarioConectado = _service.GetService<IUsuarioConectado>();
        var servicoDeFilial = _service.GetService<IServicoDeFilial>();
        if (servicoDeFilial == null)
            return new List<int>();
        var filiais = servicoDeFilial.ObterPorUsuario(usuarioConectado?.UserName, empresaLocalLogada.BancoDeDados);
        return filiais.Select(x => x.Codigo).ToList();
    }
    
    /// <summary>
    /// Chooses the company record of the logged database. When filial is positive it takes the one
    /// for that branch; otherwise it takes the first one found. Every caller here uses the default
    /// 0, so the branch path is never taken from this controller. The result is null when nothing
    /// matches, and callers either fall back to a new EmpresaLocal or pass the null on.
    /// </summary>
    private EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
    {
        var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
        var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
        var empresas = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
        // The list is already fetched by BancoDeDados, and the predicate applies that equality
        // again. Example: with filial = 2, the company whose CodigoDaFilial is 2 is returned. With
        // filial = 0, whichever record comes first in the service's order is returned.
        var item = filial > 0 ?
            empresas.FirstOrDefault(e =>
                e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
            : empresas.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados);
        return item;
    }

    /// <summary>
    /// Sends the selected slips for online registration and returns either a success text or the
    /// per-slip errors reported by the service.
    /// </summary>
    [Route("registrarCobrancaOnline")]
    [HttpPost]
    public IActionResult RegistrarCobrancaOnline([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.SomenteLeitura);

            // A null list makes Any() throw ArgumentNullException, which also ends as a 409. An
            // empty list gets the explicit message.
            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para registro online via API");

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var listaDeExcessao =
                servicoDeBoletoDeCobranca.RegistrarCobrancaOnline(tituloProcessamentoDto.BoletosDeCobranca);
            
            // An empty error list means every slip went through. The success text is wrapped in
            // MensagemErro here, while the error case uses TodasMensagensRetorno, so clients tell
            // the two apart by payload shape.
            if (!listaDeExcessao.Any())
                return Ok(new MensagemErro<string>("Cobranças registrada online com sucesso!"));
            return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao));

        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Queries the current online state of the selected slips. The return-processing service is
    /// passed along so the boleto service can apply what the query returns.
    /// </summary>
    [Route("consultarCobrancaOnline")]
    [HttpPost]
    public IActionResult ConsultarCobrancaOnline([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.SomenteLeitura);

            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para consulta online via API");

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var servicoRetornoCobranca = _service.GetRequiredService<IServicoDeRetornoDeCobranca>();
            var listaDeExcessao = servicoDeBoletoDeCobranca.ConsultarCobrancaOnline(servicoRetornoCobranca,
                tituloProcessamentoDto.BoletosDeCobranca);
            
            if (!listaDeExcessao.Any())
                return Ok(new MensagemErro<string>("Consulta de cobrança online executada com sucesso"));
            return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao));

        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Applies the requested kind of online change to the selected slips. The kind comes from the
    /// DTO enum and is forwarded unchanged to AlteracaoCobrancaOnline.
    /// </summary>
    [Route("alterarCobrancaOnline")]
    [HttpPost]
    public IActionResult AlterarCobrancaOnline([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.SomenteLeitura);

            // The enum's description text is reused both in the empty-selection error and in the
            // success message, so both name the same operation.
            var tipoDeAlteração = tituloProcessamentoDto.TipoAlteracaoCobrancaOnlineEnum;
            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception($"Nenhuma cobrança selecionada para {tipoDeAlteração.GetDescription()} online via API");

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var servicoRetornoCobranca = _service.GetRequiredService<IServicoDeRetornoDeCobranca>();
            var listaDeExcessao = servicoDeBoletoDeCobranca.AlteracaoCobrancaOnline(servicoRetornoCobranca,
                tituloProcessamentoDto.BoletosDeCobranca, tipoDeAlteração);
            
            if (!listaDeExcessao.Any())
                return Ok(new TodasMensagensRetorno<string>($"{tipoDeAlteração.GetDescription()} de cobrança online executada com sucesso"));
            return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao));

        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Builds one PDF containing all selected slips and streams it back as a download.
    /// </summary>
    [Route("visualizarCobranca")]
    [HttpPost]
    public IActionResult VisualizarCobranca([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloVisualizar, TipoDePermissaoEnum.SomenteLeitura);

            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para visualizaçao");

            // The helper renders the PDF into the temp folder and hands back its bytes through the
            // out parameter. The returned name is the one offered to the client.
            var nomeDoArquivoGerado =
                ObterCobrancaPdfsDosDocumentos(tituloProcessamentoDto.BoletosDeCobranca, out var dadosArquivo);

            // The header is written from a disposition without a file name. File(...) with a
            // download name below also sets Content-Disposition on the result, and that includes
            // the generated name.
            var content = new ContentDispositionHeaderValue("attachment");
            Response.Headers[HeaderNames.ContentDisposition] = content.ToString();
            Response.StatusCode = (int)HttpStatusCode.OK;
            content.SetHttpFileName(nomeDoArquivoGerado);
            return File(dadosArquivo.Conteudo, "application/pdf", nomeDoArquivoGerado);
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    /// <summary>
    /// Sends the selected slips by e-mail, optionally using a stored template, and reports per-slip
    /// failures.
    /// </summary>
    [Route("enviarCobrancaPorEmail")]
    [HttpPost]
    public IActionResult EnviarCobrancaPorEmail([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloEnviar, TipoDePermissaoEnum.SomenteLeitura);

            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para o envio por e-mail");

            // When no company record matches the logged database, an empty EmpresaLocal is used so
            // the send can still be attempted.
            var empresaLocal = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();
            TemplateEmail? templateEmail = null;
            // TemplateEmailId is nullable, and a null id compares false with > 0, so no template
            // is loaded and null is passed on.
            if (tituloProcessamentoDto.TemplateEmailId > 0)
            {
                var servicoDeTemplateEmail = _service.GetRequiredService<IServicoDeTemplateEmail>();
                templateEmail = servicoDeTemplateEmail.ObterPor(tituloProcessamentoDto.TemplateEmailId.GetValueOrDefault());
            }
            
            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            // Only the slips, the company and the template carry request data. The remaining
            // arguments are fixed as null or false for this endpoint.
            List<BoletoExcecao> listaDeExcessao = servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(
                tituloProcessamentoDto.BoletosDeCobranca, empresaLocal, null, null, false, null, templateEmail);
            
            if (!listaDeExcessao.Any())
                return Ok(new TodasMensagensRetorno<string>($"Cobranças enviados por e-mail"));
            return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao));

        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    /// <summary>
    /// Same flow as the e-mail send, but through EnviarBoletoPorWhatsApp. The template is still
    /// looked up through the e-mail template service and passed to the WhatsApp sender.
    /// </summary>
    [Route("enviarCobrancaPorWhatsApp")]
    [HttpPost]
    public IActionResult EnviarCobrancaPorWhatsApp([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloEnviar, TipoDePermissaoEnum.SomenteLeitura);
            if (
                !tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para o envio por whatsApp");
            
            var empresaLocal = ObterEmpresaLocalSelecionada() ?? new EmpresaLocal();
            TemplateEmail? templateEmail = null;
            if (tituloProcessamentoDto.TemplateEmailId > 0)
            {
                var servicoDeTemplateEmail = _service.GetRequiredService<IServicoDeTemplateEmail>();
                templateEmail = servicoDeTemplateEmail.ObterPor(tituloProcessamentoDto.TemplateEmailId.GetValueOrDefault());
            }

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            List<BoletoExcecao> listaDeExcessao = servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(
                tituloProcessamentoDto.BoletosDeCobranca, empresaLocal, null, null, false, null, templateEmail);
            
            
            if (!listaDeExcessao.Any())
                return Ok(new MensagemErro<string>("Cobranças enviados por whatsApp"));
            return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao));

        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Lists the slips that a chosen e-mail template would send. The list is limited to the
    /// companies of the user's branches and, if the client sent slips, to those slip codes.
    /// </summary>
    [Route("obterPorTemplateEmail")]
    [HttpPost]
    public IActionResult ObterPorTemplateEmail([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            // Lifted comparison makes null <= 0 false, so a null id passes this check and reaches
            // ObterPor as 0 through GetValueOrDefault.
            if (tituloProcessamentoDto.TemplateEmailId <= 0)
            {
                throw new Exception($"Nenhum template de e-mail selecionado para envio de cobrança por e-mail");
            }

            var servicoDeTemplateEmail = _service.GetRequiredService<IServicoDeTemplateEmail>();
            var templateEmail = servicoDeTemplateEmail.ObterPor(tituloProcessamentoDto.TemplateEmailId.GetValueOrDefault());

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            // The template drives which slips are candidates. The steps below only narrow this
            // list and never add to it.
            var boletosDeCobranca = servicoDeBoletoDeCobranca.ObterBoletosParaEnvioEmailTemplate(templateEmail);

            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var filiaisIdsUsuario =ObterFiliaisUsuario(empresaLocalLogada);
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresas = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);

            // Same branch-to-company mapping as ObterPorFiltro, but applied to the result here
            // rather than to the filter.
            var empresasUsuarioIds = empresas
                .Where(x => filiaisIdsUsuario.Contains(x.CodigoDaFilial))
                .Select(x => x.Codigo).ToList();
            
            boletosDeCobranca = boletosDeCobranca.Where(c => empresasUsuarioIds.Contains(c.EmpresaId)).ToList();
            
            // Example: candidates with codes [5, 6, 7] and a request with slips [6, 9] leave only
            // [6]. Code 9 is ignored because it was never a candidate. An empty request list keeps
            // all candidates.
            if (tituloProcessamentoDto.BoletosDeCobranca.Any())
            {
                boletosDeCobranca = boletosDeCobranca.Where(x =>
                    tituloProcessamentoDto.BoletosDeCobranca.Select(b => b.Codigo).Contains(x.Codigo)).ToList();
            }

            // Reaching zero slips after filtering counts as an error, so the client gets a 409
            // naming the template code and description instead of an empty list.
            if (!boletosDeCobranca.Any())
            {
                throw new Exception($"Nenhum cobrança encontrada de acordo com o template de e-mail [{templateEmail.Codigo} - {templateEmail.Descricao}] para o envio de cobrança por e-mail");
            }
            return Ok(new TodasMensagensRetorno<List<BoletoDeCobranca>>(boletosDeCobranca));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    /// <summary>
    /// Returns the history entries of the first selected slip only. Any further slips in the
    /// request are ignored.
    /// </summary>
    [Route("obterBoletoDeCobrancaHistorico")]
    [HttpPost]
    public IActionResult ObterBoletoDeCobrancaHistorico([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            // This endpoint checks for null explicitly, so a missing list gives the friendly
            // message instead of an ArgumentNullException text.
            if (tituloProcessamentoDto.BoletosDeCobranca == null || !tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada!");
            
            var servicoBoletoDeCobrancaHistorico = _service.GetService<ITodosOsBoletoDeCobrancaHistorico>();
            var boletoDeCobranca = tituloProcessamentoDto.BoletosDeCobranca.FirstOrDefault()!;
            var boletosHistorico = servicoBoletoDeCobrancaHistorico.ObterTodosPor(boletoDeCobranca.Codigo);
            // Descriptions are filled only when there is history, which avoids loading situations
            // and companies for nothing.
            if (boletosHistorico.Any())
                PreencherSituacao(boletosHistorico);
            return Ok(new TodasMensagensRetorno<List<BoletoDeCobrancaHistorico>>(boletosHistorico));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Fills the display fields of each history entry in place. It loads all situations and all
    /// companies once, then matches each entry by id, so the cost is one load per list and not per
    /// entry. Example: situation 3 "Aberto" and company 10 "Matriz" give "3 - Aberto" and "10 -
    /// Matriz". An unmatched id leaves " - ".
    /// </summary>
    private void PreencherSituacao(List<BoletoDeCobrancaHistorico> boletoHistorico)
    {
        var servicoBoletoDeCobrancaSituacao = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();
        var servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
        var boletoSituacoes = servicoBoletoDeCobrancaSituacao.ObterTodos();
        var empresasLocals = servicoEmpresaLocal.ObterTodas();
        boletoHistorico.ForEach(boleto =>
        {
            var boletoSituacao = boletoSituacoes.FirstOrDefault(x => x.Id == boleto.Situacao);
            var empresaLocal = empresasLocals.FirstOrDefault(x => x.Codigo == boleto.EmpresaId);
            boleto.SituacaoDescricao = $"{boletoSituacao?.Id} - {boletoSituacao?.Descricao}";
            boleto.EmpresaDescricao = $"{empresaLocal?.Codigo} - {empresaLocal?.NomeDaEmpresa}";
        });
    }

    /// <summary>
    /// Same PDF generation and download as VisualizarCobranca, gated by the export permission
    /// instead of the view permission.
    /// </summary>
    [Route("exportarCobranca")]
    [HttpPost]
    public IActionResult ExportarCobranca([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloExportar, TipoDePermissaoEnum.SomenteLeitura);
           

            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para exportação");

            var nomeDoArquivoGerado =
                ObterCobrancaPdfsDosDocumentos(tituloProcessamentoDto.BoletosDeCobranca, out var dadosArquivo);

            var content = new ContentDispositionHeaderValue("attachment");
            Response.Headers[HeaderNames.ContentDisposition] = content.ToString();
            Response.StatusCode = (int)HttpStatusCode.OK;
            content.SetHttpFileName(nomeDoArquivoGerado);
            return File(dadosArquivo.Conteudo, "application/pdf", nomeDoArquivoGerado);
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    
    /// <summary>
    /// Exports the selected slips as XML files bundled into one zip. The zip comes back inside a
    /// JSON view model together with any per-slip export errors.
    /// </summary>
    [Route("exportarXml")]
    [HttpPost]
    public IActionResult ExportarXml([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        // Declared outside the try block so the finally block can still delete whatever temp files
        // were written before a failure.
        var caminhoDosArquivos = new List<string>(); 
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloExportar, TipoDePermissaoEnum.SomenteLeitura);
           
            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para exportação"); 
            // The helper appends the path of each XML it wrote to caminhoDosArquivos and returns
            // the slips that failed.
            var listaDeExcessoes =
                ObterCobrancaXmlsDosDocumentos(tituloProcessamentoDto.BoletosDeCobranca, caminhoDosArquivos);
            // When no XML was written there is nothing to zip, so only the error list is returned.
            if (!caminhoDosArquivos.Any()) 
                return Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessoes));
            
            var nomeDoArquivoGerado =
                CriarArquivoZip(caminhoDosArquivos, out var dadosArquivo);

            var content = new ContentDispositionHeaderValue("attachment");
            Response.Headers[HeaderNames.ContentDisposition] = content.ToString();
            Response.StatusCode = (int)HttpStatusCode.OK;
            // The zip bytes are already in memory, so the XML files can be deleted before the
            // response is built.
            RemoverArquivo(caminhoDosArquivos);
            var fileResult = File(dadosArquivo.Conteudo, "application/zip", nomeDoArquivoGerado);
            // The FileContentResult is serialised as part of an Ok JSON payload alongside the
            // error list, not streamed as a raw file.
            return Ok(new RetornoDadosViewModel<FileContentResult?, List<BoletoExcecao>>(fileResult, listaDeExcessoes));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
        finally
        {
            // Runs on every path, including after the earlier deletion in the success path, so the
            // same paths are handed to Remover a second time.
            RemoverArquivo(caminhoDosArquivos);
        }
    }

    /// <summary>
    /// Deletes each listed path through IServicoDeInfraArquivo, resolving the service again for
    /// every file. An empty list does nothing.
    /// </summary>
    private void RemoverArquivo(List<string> caminhoDosArquivo)
    {
        caminhoDosArquivo.ForEach(nomeDoArquivo =>
        {
            var service = _service.GetService<IServicoDeInfraArquivo>();
            service.Remover(nomeDoArquivo);
        });
    }

    /// <summary>
    /// Cancels the selected slips one by one, skipping those whose status forbids cancelling. It
    /// reports both the skipped slips and the failed ones.
    /// </summary>
    [Route("cancelarCobranca")]
    [HttpPost]
    public IActionResult CancelarCobranca([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.TituloCancelar, TipoDePermissaoEnum.SomenteLeitura);
            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para cancelamento");

            var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
            var listaBoletosExcessao = new List<BoletoExcecao>();
            // Adds an exception entry for every slip with a blocked status and returns only the
            // remaining slips.
            var boletosParaCancelar = ObterBoletoParaCancelar(tituloProcessamentoDto, listaBoletosExcessao);
            // Each slip goes to CancelarBoletos in its own single-item list, so one failure is
            // recorded and the loop continues with the next slip.
            boletosParaCancelar.ForEach(b =>
            {
                try
                {
                    servicoDeBoletoDeCobranca.CancelarBoletos(new List<BoletoDeCobranca> { b },
                        tituloProcessamentoDto.MotivoProcessamento);
                }
                catch (Exception e)
                {
                    var boletoExcessao = ObterBoletoExcessao(b, e.Message);
                    listaBoletosExcessao.Add(boletoExcessao);
                }
            });
           
            // Any entry, whether a blocked status or a service failure, makes the whole response
            // the error list; the success text appears only when the list is empty.
            return listaBoletosExcessao.Any() 
                ? Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaBoletosExcessao)) 
                : Ok(new MensagemErro<string>("Cobranças canceladas com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
  
    /// <summary>
    /// Applies one bulk edit to the selected slips. The first flag set in the DTO chooses the edit
    /// and its permission, and the result is a success text or the per-slip errors.
    /// </summary>
    [Route("alterarCobranca")]
    [HttpPost]
    public IActionResult AlterarCobranca([FromBody] TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
       
        try
        {
            if (!tituloProcessamentoDto.BoletosDeCobranca.Any())
                throw new Exception("Nenhuma cobrança selecionada para alteração");
            // The permission service is resolved after the empty check, so an empty selection is
            // rejected before any permission is tested.
            _permissao = _service.GetService<IPermissao>();
            List<BoletoExcecao> listaDeExcessao;
            string nomeAlteracao;
            // The flags are checked in a fixed order: modality, status, situation, contract, due
            // date, recalculation. If a client sets several, only the first in that order runs.
            if (tituloProcessamentoDto.AlterarModalidade)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarModalidade, TipoDePermissaoEnum.SomenteLeitura);
                nomeAlteracao = "Modalidade";
                listaDeExcessao = AlterarModalidadeDasCobrancas(tituloProcessamentoDto);
            }
            else if (tituloProcessamentoDto.AlterarStatus)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarStatus, TipoDePermissaoEnum.SomenteLeitura);
                listaDeExcessao = AlterarStatusDasCobrancas(tituloProcessamentoDto);
                nomeAlteracao = "Status";
            }
            else if (tituloProcessamentoDto.AlterarSituacao)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarSituacao, TipoDePermissaoEnum.SomenteLeitura);
                nomeAlteracao = "Situação";
                listaDeExcessao = AlterarSituacaoDasCobrancas(tituloProcessamentoDto);
            }
            else if (tituloProcessamentoDto.AlterarContrato)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarContrato, TipoDePermissaoEnum.SomenteLeitura);
                nomeAlteracao = "Contrato";
                listaDeExcessao = AlterarContratoDasCobrancas(tituloProcessamentoDto);
            }
            else if (tituloProcessamentoDto.AlterarVencimento)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarVencimento, TipoDePermissaoEnum.SomenteLeitura);
                nomeAlteracao = "Vencimento";
                listaDeExcessao = AlterarVencimentoDasCobrancas(tituloProcessamentoDto);
            }
            else if (tituloProcessamentoDto.Recalcular)
            {
                _permissao?.TemPermisssao(Seguranca.TituloAlterarRecalcular, TipoDePermissaoEnum.SomenteLeitura);
                nomeAlteracao = "Recalculo de Linha digitável";
                listaDeExcessao = AlterarRecalcularLinhaDigitavelDasCobrancas(tituloProcessamentoDto);
            }
            else
                throw new Exception("Nenhum alteração solicitada");

            // nomeAlteracao appears only in the success message. When errors exist, the response
            // carries just the list.
            return listaDeExcessao.Any() ? Ok(new TodasMensagensRetorno<List<BoletoExcecao>>(listaDeExcessao)) : Ok(new TodasMensagensRetorno<string>($"Alteraçao de [{nomeAlteracao}] das cobranças realizadas com sucesso!"));
            
           
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }
    #region Métodos Auxiliares alterarCobranca

    /// <summary>
    /// Changes the modality of the selected slips to the one in the DTO. Slips with a blocked
    /// status or a blocked current modality are reported and left unchanged.
    /// </summary>
    private List<BoletoExcecao> AlterarModalidadeDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        // Modalidade is converted to int through To<int> and cast to the enum, so any integer
        // value, including one with no named member, gets past this point unless it equals
        // NaoDefinido.
        var modalidadeEnum = (ModalidadeDeBoletoEnum)tituloProcessamentoDto.Modalidade.To<int>();
        if (modalidadeEnum == ModalidadeDeBoletoEnum.NaoDefinido)
        {
            throw new Exception("Nenhuma modalidade foi informada para alteração nas cobranças");
        }
        var boletosExcessao = new List<BoletoExcecao>();
        // Statuses for which the modality cannot be changed. The contract, due date and
        // recalculation edits use the same set.
        var listaStatusNaoPermitidos = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.EntradaConfirmadaComSucesso,
            StatusDeBoletoEnum.Descontado,
            StatusDeBoletoEnum.Cancelado,
            StatusDeBoletoEnum.Devolucao,
            StatusDeBoletoEnum.Baixado,
            StatusDeBoletoEnum.Liquidado,
        };

        // The status and modality checks run separately over the full list. A slip failing both
        // gets two exception entries, for example a Liquidado slip in Garantia modality.
        var boletosComStatusNaoPermitidos =
            tituloProcessamentoDto.BoletosDeCobranca.Where(x => listaStatusNaoPermitidos.Contains(x.StatusEnum))
                .ToList();
        boletosComStatusNaoPermitidos.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto, "Alteração de Modalidade não permitida para título com status [" + boleto.StatusNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });

        var modalidadesNaoPermitidas = new List<ModalidadeDeBoletoEnum>
        {
            ModalidadeDeBoletoEnum.Garantia,
            ModalidadeDeBoletoEnum.DiretaEspecialPix
        };

        var boletosComModalidadesNaoPermitidas = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();
        boletosComModalidadesNaoPermitidas.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Alteração de Modalidade não permitida para título com modalidade [" + boleto.ModalidadeNome +
                "]");
            boletosExcessao.Add(boletoExcessao);
        });
        // Only slips that pass both checks reach the service, so skipped slips are never sent to
        // it.
        var boletos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => !listaStatusNaoPermitidos.Contains(x.StatusEnum) &&
                        !modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();

        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        boletos.ForEach(boleto =>
        {
            try
            {
                // One slip per call, so a failing slip adds an entry with the service message and
                // its NossoNumero, and the remaining slips are still processed.
                servicoDeBoletoDeCobranca.AtualizarModalidadeBoleto(new List<BoletoDeCobranca>() { boleto },
                    modalidadeEnum);
            }
            catch (Exception e)
            {
                var boletoExcessao = ObterBoletoExcessao(boleto,
                    $"Erro: [{e.Message}], na alteração de modalidade da cobrança [{boleto.NossoNumero}]");
                boletosExcessao.Add(boletoExcessao);
            }
        });
        return boletosExcessao;
    }

    /// <summary>
    /// Sets the chosen status on every selected slip. Unlike the other edits, it does not filter
    /// the slips by status or modality first.
    /// </summary>
    private List<BoletoExcecao> AlterarStatusDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        var boletosExcessao = new List<BoletoExcecao>();
        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        // Same int-to-enum conversion as the modality edit. Only NaoInformado is rejected.
        var statusEnum = (StatusDeBoletoEnum)tituloProcessamentoDto.Status.To<int>();
        if (statusEnum == StatusDeBoletoEnum.NaoInformado)
        {
            throw new Exception("Nenhum status foi informado para alteração nas cobranças");
        }
        tituloProcessamentoDto.BoletosDeCobranca.ForEach(boleto =>
        {
            try
            {
                // Each slip is updated alone with a fixed description of the manual change, so one
                // failure does not stop the others.
                servicoDeBoletoDeCobranca.AtualizarStatusBoleto(new List<BoletoDeCobranca>() { boleto }, statusEnum,
                    true, $"Atualização manual do Status da Cobrança");
            }
            catch (Exception e)
            {
                var boletoExcessao = ObterBoletoExcessao(boleto,
                    $"Erro: [{e.Message}], na alteração de Status da cobrança [{boleto.NossoNumero}]");
                boletosExcessao.Add(boletoExcessao);
            }
        });
        return boletosExcessao;
    }

    /// <summary>
    /// Moves every selected slip to the situation with the given id, recording the DTO's
    /// MotivoProcessamento as the reason.
    /// </summary>
    private List<BoletoExcecao> AlterarSituacaoDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        var boletosExcessao = new List<BoletoExcecao>();
        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        var situacaoId = tituloProcessamentoDto.Situacao.To<int>();
        // Zero and negative ids are rejected. Positive ids are not checked against the list before
        // the loop.
        if (situacaoId <= 0)
        {
            throw new Exception("Nenhuma situação foi informada para alteração nas cobranças");
        }
        var servicoDeBoletoDeCobrancaSituacao = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();

        // If no situation has that id, or the situation service is not registered, novaSituacao is
        // null and null is what AtualizarSituacaoBoleto receives for each slip.
        var novaSituacao = servicoDeBoletoDeCobrancaSituacao?.ObterTodos().FirstOrDefault(x => x.Id == situacaoId);
        tituloProcessamentoDto.BoletosDeCobranca.ForEach(boleto =>
        {
            try
            {
                servicoDeBoletoDeCobranca.AtualizarSituacaoBoleto(new List<BoletoDeCobranca> { boleto }, novaSituacao,
                    false, tituloProcessamentoDto.MotivoProcessamento);
            }
            catch (Exception e)
            {
                var boletoExcessao = ObterBoletoExcessao(boleto,
                    $"Erro: [{e.Message}], na alteração da situação da cobrança [{boleto.NossoNumero}]");
                boletosExcessao.Add(boletoExcessao);
            }
        });
        return boletosExcessao;
    }

    /// <summary>
    /// Moves the eligible slips to another bank contract. Slips in a blocked status or blocked
    /// modality are reported, as in the modality edit.
    /// </summary>
    private List<BoletoExcecao> AlterarContratoDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        var contratoId = tituloProcessamentoDto.Contrato.To<int>();
        // Only zero is rejected. Any other integer, negative ones included, is passed on to the
        // service as the contract id.
        if (contratoId == 0)
        {
            throw new Exception("Nenhuma contrato foi informado para alteração nas cobranças");
        }
        var boletosExcessao = new List<BoletoExcecao>();
        var listaStatusNaoPermitidos = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.EntradaConfirmadaComSucesso,
            StatusDeBoletoEnum.Descontado,
            StatusDeBoletoEnum.Cancelado,
            StatusDeBoletoEnum.Devolucao,
            StatusDeBoletoEnum.Baixado,
            StatusDeBoletoEnum.Liquidado,
        };

        var boletosComStatusNaoPermitidos =
            tituloProcessamentoDto.BoletosDeCobranca.Where(x => listaStatusNaoPermitidos.Contains(x.StatusEnum))
                .ToList();
        boletosComStatusNaoPermitidos.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Alteração de contrato não permitida para título com status [" + boleto.StatusNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });
        
        var modalidadesNaoPermitidas = new List<ModalidadeDeBoletoEnum>
        {
            ModalidadeDeBoletoEnum.Garantia,
            ModalidadeDeBoletoEnum.DiretaEspecialPix
        };
        
        var boletosComModalidadesNaoPermitidas = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();
        boletosComModalidadesNaoPermitidas.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Alteração de contrato não permitida para título com modalidade [" + boleto.ModalidadeNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });

        // Example: slips A (Liquidado), B (Garantia) and C (open, normal modality) lead to
        // exceptions for A and B and a contract update for C only.
        var boletos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => !listaStatusNaoPermitidos.Contains(x.StatusEnum) &&
                        !modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();

        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        boletos.ForEach(boleto =>
        {
            try
            {
                servicoDeBoletoDeCobranca.AtualizarContratoBancarioBoleto(new List<BoletoDeCobranca>() { boleto },
                    contratoId);
            }
            catch (Exception e)
            {
                var boletoExcessao = ObterBoletoExcessao(boleto,
                    $"Erro: [{e.Message}], na alteração de contrato da cobrança [{boleto.NossoNumero}]");
                boletosExcessao.Add(boletoExcessao);
            }
        });
        return boletosExcessao;
    }
    
    /// <summary>
    /// Sets a new due date on the selected slips whose status allows it. Modality is not checked
    /// here, only status.
    /// </summary>
    private List<BoletoExcecao> AlterarVencimentoDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        var boletosExcessao = new List<BoletoExcecao>();
        var listaStatusNaoPermitidos = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.EntradaConfirmadaComSucesso,
            StatusDeBoletoEnum.Descontado,
            StatusDeBoletoEnum.Cancelado,
            StatusDeBoletoEnum.Devolucao,
            StatusDeBoletoEnum.Baixado,
            StatusDeBoletoEnum.Liquidado,
        };

        var boletosComStatusNaoPermitidos =
            tituloProcessamentoDto.BoletosDeCobranca.Where(x => listaStatusNaoPermitidos.Contains(x.StatusEnum))
                .ToList();
        boletosComStatusNaoPermitidos.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Alteração de vencimento não permitida para título com status [" + boleto.StatusNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });

        var boletos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => !listaStatusNaoPermitidos.Contains(x.StatusEnum)).ToList();

        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        // The date is converted through To<DateTime> once and applied to every eligible slip.
        var vencimento = tituloProcessamentoDto.DataVencimento.To<DateTime>();
        // The new date is written onto the request objects before the service calls. An exception
        // built later for a failing slip therefore shows the new date, while slips skipped for
        // status keep their original date.
        boletos.ForEach(b => { b.DataVencimento = vencimento; });

        boletos.ForEach(boleto =>
        {
            try
            {
                // Each slip is saved alone, with an empty string as the second argument.
                servicoDeBoletoDeCobranca.AtualizarVencimentoBoleto(new List<BoletoDeCobranca>() { boleto }, "");
            }
            catch (Exception e)
            {
                var boletoExcessao = ObterBoletoExcessao(boleto,
                    $"Erro: [{e.Message}], na alteração de vencimento da cobrança [{boleto.NossoNumero}]");
                boletosExcessao.Add(boletoExcessao);
            }
        });
        return boletosExcessao;
    }
    /// <summary>
    /// Recalculates the typed line of the eligible slips. Filtering matches the modality edit, but
    /// the eligible slips are sent in a single call.
    /// </summary>
    private List<BoletoExcecao> AlterarRecalcularLinhaDigitavelDasCobrancas(TituloBancarioProcessamentoDto tituloProcessamentoDto)
    {
        var boletosExcessao = new List<BoletoExcecao>();
        var listaStatusNaoPermitidos = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.EntradaConfirmadaComSucesso,
            StatusDeBoletoEnum.Descontado,
            StatusDeBoletoEnum.Cancelado,
            StatusDeBoletoEnum.Devolucao,
            StatusDeBoletoEnum.Baixado,
            StatusDeBoletoEnum.Liquidado,
        };

        var boletosComStatusNaoPermitidos =
            tituloProcessamentoDto.BoletosDeCobranca.Where(x => listaStatusNaoPermitidos.Contains(x.StatusEnum))
                .ToList();
        boletosComStatusNaoPermitidos.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Recalcular linha digitavel não permitida para título com status [" + boleto.StatusNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });
        
        var modalidadesNaoPermitidas = new List<ModalidadeDeBoletoEnum>
        {
            ModalidadeDeBoletoEnum.Garantia,
            ModalidadeDeBoletoEnum.DiretaEspecialPix
        };
        
        var boletosComModalidadesNaoPermitidas = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();
        boletosComModalidadesNaoPermitidas.ForEach(boleto =>
        {
            var boletoExcessao = ObterBoletoExcessao(boleto,
                "Recalcular linha digitavel não permitida título com modalidade [" + boleto.ModalidadeNome + "]");
            boletosExcessao.Add(boletoExcessao);
        });

        var boletos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => !listaStatusNaoPermitidos.Contains(x.StatusEnum) &&
                        !modalidadesNaoPermitidas.Contains(x.ModalidadeEnum)).ToList();

        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        // With one batch call there is no per-slip recovery. A failure is rethrown with a wrapped
        // message, so AlterarCobranca answers 409 and the status and modality entries gathered
        // above are not returned.
        try
        {
            servicoDeBoletoDeCobranca.RecalcularLinhaDigitavelBoleto(boletos);
        }
        catch (Exception e)
        {
            throw new Exception($"Erro: [{e.Message}], no recalculo da linha digitavel das cobranças");
        }

        return boletosExcessao;
    }

    /// <summary>
    /// Splits the selection for cancelling. Slips whose status is in the blocked set get an
    /// exception entry in the caller's list, and the rest are returned for cancelling. This set
    /// also includes Rejeitado, which the edit methods above do not block.
    /// </summary>
    private static List<BoletoDeCobranca> ObterBoletoParaCancelar(TituloBancarioProcessamentoDto tituloProcessamentoDto,
        List<BoletoExcecao> listaBoletosExcessao)
    {
        var statusNaoCancelar = new List<StatusDeBoletoEnum>()
        {
            StatusDeBoletoEnum.Cancelado,
            StatusDeBoletoEnum.Descontado,
            StatusDeBoletoEnum.Devolucao,
            StatusDeBoletoEnum.Liquidado,
            StatusDeBoletoEnum.Baixado,
            StatusDeBoletoEnum.Rejeitado,
            StatusDeBoletoEnum.EntradaConfirmadaComSucesso
        };
        var boletosStatusNaoPermitidos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => statusNaoCancelar.Contains(x.StatusEnum)).ToList();
        boletosStatusNaoPermitidos.ForEach(boleto =>
        {
            // The message template is filled with the slip code and the status enum's description.
            var msg =
                "O cobrança [{0}] com status [{1}] não pode ser cancelado !"
                    .Fmt(boleto.Codigo, boleto.StatusEnum.GetDescription());
            var boletoExcessao = ObterBoletoExcessao(boleto, msg);
            listaBoletosExcessao.Add(boletoExcessao);
        });

        var boletos = tituloProcessamentoDto.BoletosDeCobranca
            .Where(x => !statusNaoCancelar.Contains(x.StatusEnum)).ToList();
        return boletos;
    }

    /// <summary>
    /// Builds an error record by copying the identifying and value fields of the slip as they are
    /// at the moment of the call, plus the given message. Later changes to the slip are not
    /// reflected in it.
    /// </summary>
    private static BoletoExcecao ObterBoletoExcessao(BoletoDeCobranca boleto, string mensagemErro)
    {
        var boletoExcessao = new BoletoExcecao()
        {
            NumeroDeControle = boleto.NumeroDeControle,
            NossoNumero = boleto.NossoNumero,
            ParceiroCodigo = boleto.ParceiroCodigo,
            ParceiroNome = boleto.ParceiroNome,
            Vencimento = boleto.DataVencimento,
            ValorDocumento = boleto.ValorDocumento,
            DocumentoId = boleto.DocumentoId,
            TipoDeDocumento = boleto.TipoDeDocumento,
            MensagemErro = mensagemErro,
            StatusDoBoleto = boleto.Status
        };
        return boletoExcessao;
    }
    #endregion


    /// <summary>
    /// Serves the option lists the client needs for its filter and edit screens.
    /// </summary>
    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            var tituloBancarioFiltroDto = ObterDadosAuxiliaresFiltro();
            return Ok(new TodasMensagensRetorno<TituloBancarioFiltroDto>(tituloBancarioFiltroDto));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Builds those lists from enumerations, the situation table, states, projects and companies.
    /// Some entries are excluded, and placeholder items are put first where a blank or "all" choice
    /// is needed.
    /// </summary>
    private TituloBancarioFiltroDto ObterDadosAuxiliaresFiltro()
    {
        // Situation ids -1 and -2 and the NaoInformado and Automatico statuses are left out of the
        // lists offered to the user.
        var situacoesNaoAlterar = new int[] { -1, -2 };
        var statusNaoInformado = new StatusDeBoletoEnum[] { StatusDeBoletoEnum.NaoInformado, StatusDeBoletoEnum.Automatico };

        var empresaLocalSelecionada = ObterEmpresaLocalSelecionada();
        var servicoDeEnumerador = _service.GetRequiredService<ITodosOsEnumeradores>();
        var servicoDeBoletoDeCobrancaSituacao = _service.GetRequiredService<ITodasAsBoletoDeCobrancaSituacao>();
        var todosOsSboEstado = _service.GetRequiredService<ITodosOsSboEstado>();
        var todosOsSboProjeto = _service.GetRequiredService<ITodosOsSboProjeto>();
        var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
        
        
        // The collection-type entry whose value is 0 is dropped.
        var tipoCobranca =
            servicoDeEnumerador.ObterTodos<TipoCobrancaEnum>().Where(x => (int)x.ID != 0).ToList();
        var statusCobranca = servicoDeEnumerador.ObterTodos<StatusDeBoletoEnum>()
            .Where(x => !statusNaoInformado.Contains(x.ID)).ToList();
        var situacaoCobranca = servicoDeBoletoDeCobrancaSituacao.ObterTodos()
            .Where(x => !situacoesNaoAlterar.Contains(x.Id)).ToList();

        // Modalities that the user may not pick here. Garantia and DiretaEspecialPix are also the
        // modalities that block modality, contract and recalculation edits.
        var naoMostrarModalidades = new List<ModalidadeDeBoletoEnum>()
        {
            ModalidadeDeBoletoEnum.Avonline,
            ModalidadeDeBoletoEnum.Garantia,
            ModalidadeDeBoletoEnum.DiretaEspecialPix ,
        };
        var modalidadeCobranca = servicoDeEnumerador.ObterTodos<ModalidadeDeBoletoEnum>()
            .Where(x => !naoMostrarModalidades.Contains(x.ID))
            .ToList();

        // The company comes from ObterEmpresaLocalSelecionada and may be null, in which case null
        // is passed as the database to both lookups.
        var estados = todosOsSboEstado.ObterTodosPor(empresaLocalSelecionada?.BancoDeDados);
        var projetos = todosOsSboProjeto.ObterTodosPor(empresaLocalSelecionada?.BancoDeDados);
        // Unlike the search endpoint, the company combo lists every company from ObterTodas, not
        // only those of the logged database or the user's branches.
        var empresasSelecionada = servicoDeEmpresaLocal.ObterTodas();

        var projetosCombo = projetos.Select(x => new DadosParaCombo()
        {
            Codigo = x.PrjCode,
            Descricao = x.PrjName
        }).ToList();
        // A blank code at index 0 is the "not informed" choice, so the real projects start at
        // index 1. The states combo below does the same.
        projetosCombo.Insert(0, new DadosParaCombo()
        {
            Codigo = "",
            Descricao = "Não informado"
        });

        var estadosCombo = estados.Select(x => new DadosParaCombo()
        {
            Codigo = x.Codigo,
            Descricao = x.Nome,
        }).ToList();
        estadosCombo.Insert(0, new DadosParaCombo()
        {
            Codigo = "",
            Descricao = "Não informada"
        });

        var empresasCombo = empresasSelecionada.Select(x => new DadosParaCombo()
        {
            Codigo = x.Codigo.ToString(),
            Descricao = x.NomeDaEmpresa
        }).ToList();
        // This "-1" entry is the sentinel that ObterPorFiltro expands into the user's own
        // companies.
        empresasCombo.Insert(0, new DadosParaCombo()
        {
            Codigo = "-1",
            Descricao = "Todas"
        });
        // Enum options use the integer value of the enum member as their code, so the client sends
        // back values that To<int> can convert. ExportarXml is true when at least one company has
        // it enabled.
        var result = new TituloBancarioFiltroDto()
        {
            TiposCobranca = tipoCobranca.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList(),
            Status = statusCobranca.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList(),
            Situacao = situacaoCobranca.Select(x => new DadosParaCombo()
            {
                Codigo = x.Id.ToString(),
                Descricao = x.Descricao
            }).ToList(),
            Ufs = estadosCombo,
            Projetos = projetosCombo,
            Modalidades = modalidadeCobranca.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList(),
            EmpresasLocal = empresasCombo,
            ExportarXml = empresasSelecionada.Count(x => x.ExportarXml) > 0
        };
        return result;
    }
    #region Métodos Auxiliares
    /// <summary>
    /// Renders the chosen slips into one PDF in the temp folder and returns its download name; the
    /// bytes go out through dadosArquivo.
    /// </summary>
    private string ObterCobrancaPdfsDosDocumentos(List<BoletoDeCobranca> titulosCobranca,
        out ArquivoCobranca dadosArquivo)
    {
        var empresaLocal = ObterEmpresaLocalSelecionada();
        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();
        var servicoDeBoletoStream = _service.GetRequiredService<ITodasAsExportacaoDeBoletoDeCobrancaStream>();
        var servicoDeArquivo = _service.GetRequiredService<IServicoDeArquivoCobranca>();


        // The same list is passed to both calls below, so whatever ObterBoletosParaImpressao puts
        // in it reaches the PDF writer.
        var relatorios = new List<MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura.RelatorioModeloFatura>();
        var boletosParaImpressao = 
            servicoDeBoletoDeCobranca.ObterBoletosParaImpressao(titulosCobranca, relatorios, false);
        // NextInt64(50000) yields 0 to 49999, giving names like cobrancas12345.pdf inside
        // Path.GetTempPath().
        var aleatorio = Random.Shared.NextInt64(50000);
        var nomeDoArquivoGerado = $"cobrancas{aleatorio}.pdf";
        var endereco = Path.Combine(Path.GetTempPath(), nomeDoArquivoGerado);

        var caminhoDoArquivoSalvo =
                servicoDeBoletoStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(
                    boletosParaImpressao.ToList(),
                    empresaLocal, endereco, null, relatorios);
        // The bytes are read from the path the stream service reports as saved, which is not
        // necessarily the one built above. The file name sent to the client is the one built here.
        dadosArquivo = servicoDeArquivo.LerArquivo(caminhoDoArquivoSalvo);
        return nomeDoArquivoGerado;
    }
    
    /// <summary>
    /// Writes one XML per exportable slip into the temp folder, appends each written path to
    /// listaDecaminhos, and returns the per-slip errors.
    /// </summary>
    private List<BoletoExcecao> ObterCobrancaXmlsDosDocumentos(List<BoletoDeCobranca> titulosCobranca, List<string> listaDecaminhos)
    {
        var empresaLocal = ObterEmpresaLocalSelecionada();
        var servicoDeBoletoDeCobranca = _service.GetRequiredService<IServicoDeBoletoDeCobranca>();

        var listaDeErros =
            servicoDeBoletoDeCobranca.ExportarXml(empresaLocal, titulosCobranca, Path.GetTempPath(), listaDecaminhos);

        return listaDeErros;
    }
    
    /// <summary>
    /// Bundles the given files into an in-memory zip, writes that zip to a uniquely named temp
    /// file, reads it back as ArquivoCobranca, deletes the temp file and returns a fixed display
    /// name.
    /// </summary>
    private string CriarArquivoZip(List<string> caminhosArquivos, out ArquivoCobranca dadosDoArquivo)
    {
        var servicoDeArquivo = _service.GetService<IServicoDeInfraArquivo>();
        var servicoDeArquivoCobranca = _service.GetRequiredService<IServicoDeArquivoCobranca>();
        using var memoryStream = new MemoryStream();

        // leaveOpen = true keeps memoryStream usable once the archive is disposed. The archive
        // must be disposed before ToArray, because disposing is what writes out the zip's final
        // directory.
        using (var zipArchive = new System.IO.Compression.ZipArchive(memoryStream, System.IO.Compression.ZipArchiveMode.Create, true))
        {
            foreach (var caminhoArquivo in caminhosArquivos)
            {
                // Paths that no longer exist are skipped, so the zip may hold fewer entries than
                // paths given, and can even be empty.
                if (!servicoDeArquivo.VerificaSeOArquivoExiste(caminhoArquivo)) continue;
                // Entries are stored under the bare file name, so files with the same name in
                // different folders would meet in a flat archive.
                var nomeDoArquivo = servicoDeArquivo.ObterNomeDoArquivo(caminhoArquivo);
                zipArchive.CreateEntryFromFile(caminhoArquivo, nomeDoArquivo);
            }
        }
        
        // Obter o conteúdo do ZIP
        byte[] zipContent = memoryStream.ToArray();
        // The Guid in "N" format is 32 hex digits without dashes, so parallel exports do not share
        // a temp path.
        var endereco = servicoDeArquivo.CombinarComCaminhoTemporario($"XmlDasCobrancas{Guid.NewGuid():N}");
        servicoDeArquivo.EscreverArquivo(endereco, zipContent);
        dadosDoArquivo = servicoDeArquivoCobranca.LerArquivo(endereco);
        // The bytes are already held in dadosDoArquivo, so the temp zip is removed at once through
        // the same helper used for the XML files.
        RemoverArquivo(new List<string>{endereco});
        // The name returned is this fixed string and not the Guid-based temp name, so every
        // download is offered under the same name.
        return "XmlDasCobrancas";
    }
    #endregion

    
}
