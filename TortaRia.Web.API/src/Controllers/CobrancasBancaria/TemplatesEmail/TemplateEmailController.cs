/*
 * Serves the HTTP endpoints for e-mail templates used in bank collection. They list, save, edit,
 * duplicate and remove templates, link and unlink them to local companies, preview subjects and
 * check custom queries. Each action resolves its services from the injected IServiceProvider on
 * each call. Most actions first call IPermissao.TemPermisssao, then read only the first element of
 * the posted TemplatesEmail or EmpresasLocal list. Any exception, including the validation
 * exceptions thrown here, is caught and returned as a 409 Conflict holding the exception message,
 * so clients see a single error shape.
 */
using TortaRia.Web.API.Models;
using System.Data;
using System.Reflection;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.TemplatesEmail;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.TemplatesEmail;

/// <summary>
/// All routes sit under api/TemplateEmail and require an authenticated user; each action also adds
/// its own permission check inside its body.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class TemplateEmailController : AppController
{
    /// <summary>
    /// Used as a service locator: no other dependency is injected, so every action resolves what it
    /// needs through this provider.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Reassigned at the start of each permission-checked action, so it holds only the resolver
    /// from the current call.
    /// </summary>
    private IPermissao? _permissao;

    /// <summary>
    /// Passed as the template code in ObterDadosAuxiliares to fetch the record whose StatusBoletos
    /// and TipoCobrancas lists feed the combo data.
    /// </summary>
    private const int ValorZero = 0;

    public TemplateEmailController(IServiceProvider sevice)
    {
        _service = sevice;
    }

    #region Metodos Configurações Template Email

    /// <summary>
    ///     ObterPorFiltro lista de TemplateEmail
    /// </summary>
    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] FiltroTemplateEmail filtro)
    {
        try
        {
            // The call is null-conditional: if no IPermissao is registered, the check is skipped
            // and the action goes on.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmail, TipoDePermissaoEnum.SomenteLeitura);

            var servico = _service.GetService<IServicoDeTemplateEmail>();

            // GetService returns null when the service is not registered; the null-forgiving
            // dereference would then throw, and the catch turns that into a Conflict.
            var lista = servico!.ObterPor(filtro);

            // Successful results are wrapped in TodasMensagensRetorno, the envelope every listing
            // action here uses.
            return Ok(new TodasMensagensRetorno<List<TemplateEmail>>(lista));
        }
        catch (Exception e)
        {
            // Only the message reaches the client; the exception type and stack trace are dropped.
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }


    [Route("obterTodos")]
    [HttpGet]
    public IActionResult ObterTodos()
    {
        try
        {
            // Called with the default filial 0, so this is the first local company of the
            // logged-in database and may be null.
            var empresaLocal = ObterEmpresaLocalSelecionada();

            var usuarioConectado = _service.GetService<IUsuarioConectado>();
            var servicoDeFilial = _service.GetService<IServicoDeFilial>();
            // Both the user name and the database are passed through null-conditionals, so a
            // missing service or company leads to null arguments rather than an exception here.
            var filiais = servicoDeFilial?.ObterPorUsuario(usuarioConectado?.UserName, empresaLocal?.BancoDeDados);


            var servico = _service.GetRequiredService<IServicoDeTemplateEmail>();

            // Codes of the user's branches plus the Boleto type are passed to the service, and the
            // result is filtered to Boleto again, so only Boleto templates reach the client
            // whatever the service returns.
            var lista = servico.ObterTodosVinculoEmpresa(filiais?.Select(x => x.Codigo).ToList(), TemplateEmailTipoEnum.Boleto)
                .Where(x => x.TipoEnum == TemplateEmailTipoEnum.Boleto).ToList();

            return Ok(new TodasMensagensRetorno<List<TemplateEmail>>(lista));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Looks up the local companies of the logged-in database and picks one, or returns null when
    /// none matches.
    /// </summary>
    private EmpresaLocal? ObterEmpresaLocalSelecionada(int filial = 0)
    {
        var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
        var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();

        var empresasLocais = servicoEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
        // With filial above zero the company must also match that branch code; for example filial
        // 3 keeps only the entry with CodigoDaFilial 3. With 0 or a negative value the first
        // company of the database is taken.
        var empresalLocal =
            filial > 0
                ? empresasLocais.FirstOrDefault(e =>
                    e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
                : empresasLocais.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados);
        return empresalLocal;
    }

    [Route("obterTodosAtivos")]
    [HttpGet]
    public IActionResult ObterTodosAtivos()
    {
        try
        {
            var servico = _service.GetRequiredService<IServicoDeTemplateEmail>();

            var lista = servico.ObterTodosAtivos();

            return Ok(new TodasMensagensRetorno<List<TemplateEmail>>(lista));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     ObterTemplateEmailVinculoEmpresa lista de TemplateEmail
    /// </summary>
    [Route("obterTemplateEmailVinculoEmpresa")]
    [HttpPost]
    public IActionResult ObterTemplateEmailVinculoEmpresa([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Linking actions check the company-configuration permission and not the template
            // permission; read-only is enough for this query.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            // A missing or empty company list is rejected before any service call, so the
            // FirstOrDefault below always finds an element.
            if (templateEmailDto.EmpresasLocal == null || templateEmailDto.EmpresasLocal.Any() == false)
                throw new Exception("Nenhuma empresa foi encontrada");

            var servico = _service.GetService<IServicoDeTemplateEmail>();
            // Only the first company is used; any others in the request are ignored.
            var empresaLocal = templateEmailDto.EmpresasLocal.FirstOrDefault()!;
            var lista = servico!.ObterTemplateEmailPor(empresaLocal.Codigo);

            return Ok(new TodasMensagensRetorno<List<TemplateEmail>>(lista));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     DesvincularTemplateDaEmpresa lista de TemplateEmail
    /// </summary>
    [Route("desvincularTemplateDaEmpresa")]
    [HttpPost]
    public IActionResult DesvincularTemplateDaEmpresa([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Unlinking needs complete permission on company configuration.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Nenhuma template foi selecionada para remover");

            if (templateEmailDto.EmpresasLocal == null || templateEmailDto.EmpresasLocal.Any() == false)
                throw new Exception("Nenhuma empresa foi encontrada");

            var servico = _service.GetService<IServicoDeTemplateEmail>();
            // Both lists were checked as non-empty above; only their first entries are used to
            // build the pair to remove.
            var empresatemplateEmailDto = templateEmailDto.EmpresasLocal.FirstOrDefault()!;
            var templatetemplateEmailDto = templateEmailDto.TemplatesEmail.FirstOrDefault()!;

            // The link is found by the template code and the company code together.
            servico!.RemoverTemplateVinculoEmprasaPor(templatetemplateEmailDto.Codigo, empresatemplateEmailDto.Codigo);

            return Ok(new MensagemErro<string>("Template removida com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     SalvarTemplateEmailVinculoEmpresa lista de TemplateEmail
    /// </summary>
    [Route("salvarTemplateEmailVinculoEmpresa")]
    [HttpPost]
    public IActionResult SalvarTemplateEmailVinculoEmpresa([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Adding a link needs the same complete company-configuration permission as removing
            // one.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Nenhuma template foi selecionada para adicionar");

            if (templateEmailDto.EmpresasLocal == null || templateEmailDto.EmpresasLocal.Any() == false)
                throw new Exception("Nenhuma empresa foi encontrada");

            var servico = _service.GetService<IServicoDeTemplateEmail>();
            var empresa = templateEmailDto.EmpresasLocal.FirstOrDefault()!;
            var template = templateEmailDto.TemplatesEmail.FirstOrDefault()!;

            // Builds the link entity from the first company and first template before handing it
            // to the service.
            var templateVinculo = ObterTemplateEmailVinculo(empresa, template);

            servico!.SalvarTemplateEmailVinculoEmpresa(templateVinculo);

            return Ok(new MensagemErro<string>("Template adicionada com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Maps a company and a template onto a new link entity. If either argument is null, an empty
    /// TemplateEmailVinculoEmpresa with default values is returned instead of an exception.
    /// </summary>
    private TemplateEmailVinculoEmpresa ObterTemplateEmailVinculo(EmpresaLocal empresaLocal, TemplateEmail template)
    {
        var templateEmailEmpresa = new TemplateEmailVinculoEmpresa();
        // The null guard keeps the property reads below from throwing.
        if (empresaLocal == null || template == null) return templateEmailEmpresa;

        templateEmailEmpresa =
            new TemplateEmailVinculoEmpresa
            {
                TemplateId = template.Codigo,
                EmpresaId = empresaLocal.Codigo,
                EmpresaNome = empresaLocal.NomeDaEmpresa
            };

        return templateEmailEmpresa;
    }

    /// <summary>
    ///     Salvar
    /// </summary>
    [Route("salvar")]
    [HttpPost]
    public IActionResult Salvar([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Creating or saving a template uses the general template permission at complete
            // level, unlike Editar, Duplicar and Remover, which each check their own permission.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmail, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template para salvar");

            var servico = _service.GetService<IServicoDeTemplateEmail>();
            // Only the first template is saved, even if several are posted.
            var template = templateEmailDto.TemplatesEmail.FirstOrDefault()!;

            servico!.Salvar(template);

            return Ok(new MensagemErro<string>("Template salva com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     Editar
    /// </summary>
    [Route("editar")]
    [HttpPost]
    public IActionResult Editar([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Despite the route, nothing is written: the template is reloaded by code and returned
            // so the client can edit it.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailAtualizar, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Nenhuma template foi selecionada para editar");

            var servico = _service.GetService<IServicoDeTemplateEmail>();

            var templatetemplateEmailDto = templateEmailDto.TemplatesEmail.FirstOrDefault();

            // The code comes from the first posted template; the other posted fields are ignored.
            var registro = servico!.ObterPor(templatetemplateEmailDto!.Codigo);

            return Ok(new TodasMensagensRetorno<TemplateEmail>(registro));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     Duplicar
    /// </summary>
    [Route("duplicar")]
    [HttpPost]
    public IActionResult Duplicar([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Duplication is checked against the new-template permission, since its result becomes
            // a new template on the client.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailNovo, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Nenhuma template foi selecionada para duplicar");

            var servico = _service.GetService<IServicoDeTemplateEmail>();

            var templatetemplateEmailDto = templateEmailDto.TemplatesEmail.FirstOrDefault();

            var registro = servico!.ObterPor(templatetemplateEmailDto!.Codigo);

            // The loaded template is returned with its code set to 0 and its description blank,
            // and nothing is persisted here; the client gets a copy to fill in and send back.
            registro.Codigo = 0;
            registro.Descricao = string.Empty;

            return Ok(new TodasMensagensRetorno<TemplateEmail>(registro));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     Remover
    /// </summary>
    [Route("remover")]
    [HttpPost]
    public IActionResult Remover([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // Removal has its own permission at complete level.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoTemplateEmailRemover, TipoDePermissaoEnum.Completa);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Nenhuma template foi selecionada para remover");

            var servico = _service.GetService<IServicoDeTemplateEmail>();
            var register = templateEmailDto.TemplatesEmail.FirstOrDefault();
            // The whole first posted template is passed to the service, not just its code.
            servico!.Remover(register!);

            return Ok(new MensagemErro<string>("Template removida com sucesso!"));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     ObterPreviaDoAssunto
    /// </summary>
    [Route("obterPreviaDoAssunto")]
    [HttpPost]
    public IActionResult ObterPreviaDoAssunto([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            // The preview is built from sample data: a test boleto and a test parcel for the
            // selected local company.
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template de email");

            var servicoBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
            var servicoContaAReceber = _service.GetService<IServicoDeBaixarContaAReceber>();

            var servicoDeEnvioDeEmail = _service.GetService<IServicoDeEnvioDeEmail>();
            var templatetemplateEmailDto = templateEmailDto.TemplatesEmail.FirstOrDefault();

            var empresaLocal = ObterEmpresaLocalSelecionada();
            // The test boleto is fetched before the company is changed below, so it is built from
            // the company as loaded.
            var boletoDeCobranca = servicoBoleto.ObterBoletoParaTeste(empresaLocal);

            // The company is told to use a custom subject taken from the posted template, so the
            // subject generators below render the template's subject and not the company's own
            // setting. These assignments must come before ObterAssunto.
            empresaLocal.EmailCustomizaAssunto = true;
            empresaLocal.EmailAssuntoCustomizado = templatetemplateEmailDto?.EmailAssuntoCustomizado;
            var parcela = servicoContaAReceber?.ObterParcelaParaTeste(empresaLocal);

            // ContaAReceber templates render the subject from the test parcel; every other type,
            // including a null template, uses the boleto e-mail service with the test boleto. The
            // final true argument is passed to both generators alike.
            var res = templatetemplateEmailDto != null && templatetemplateEmailDto.TipoEnum == TemplateEmailTipoEnum.ContaAReceber
                ? servicoContaAReceber?.ObterAssunto(parcela!, empresaLocal, true)
                : servicoDeEnvioDeEmail?.ObterAssunto(empresaLocal, boletoDeCobranca, true);

            return Ok(new TodasMensagensRetorno<string>(res));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     ObterListaDeCampos
    /// </summary>
    [Route("obterListaDeCampos")]
    [HttpPost]
    public IActionResult ObterListaDeCampos([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template de email");

            var templates = _service.GetService<ITodasAsTemplateDeString>();
            var servicoBoleto = _service.GetService<IServicoDeBoletoDeCobranca>();
            var servicoContaAReceber = _service.GetService<IServicoDeBaixarContaAReceber>();
            var templatetemplateEmailDto = templateEmailDto.TemplatesEmail.FirstOrDefault();

            // Sample data is generated for the first company of the logged-in database.
            var empresaLocal = ObterEmpresaLocalSelecionada();

            var campos = new Dictionary<string, dynamic>();

            // The field dictionary depends on the template type: Boleto takes names and values
            // from a test boleto, ContaAReceber from a test parcel. Any other type leaves the
            // dictionary empty.
            switch (templatetemplateEmailDto!.TipoEnum)
            {
                case TemplateEmailTipoEnum.Boleto:

                    var boletoDeCobranca = servicoBoleto.ObterBoletoParaTeste(empresaLocal);
                    campos = servicoBoleto.ObterCamposDoBoletoEValor(boletoDeCobranca);

                    break;
                case TemplateEmailTipoEnum.ContaAReceber:

                    var baixarContaAReceberParcela = servicoContaAReceber.ObterParcelaParaTeste(empresaLocal);
                    campos = servicoContaAReceber.ObterCamposDaParcelaEValor(baixarContaAReceberParcela, empresaLocal);

                    break;
            }

            // The field dictionary is turned into the list of strings returned to the client.
            var lista = templates.ObterTemplateDoCampos(campos);

            return Ok(new TodasMensagensRetorno<List<string>>(lista));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     ObterCamposDoBoleto
    /// </summary>
    [Route("obterCamposDoBoleto")]
    [HttpPost]
    public IActionResult ObterCamposDoBoleto([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template de email");

            // The full list of boleto fields is sent as combo items (key as Codigo, label as
            // Descricao) for the client to choose from.
            var campos = ObterCampos();
            var data = campos.Select(x => new DadosParaCombo
            {
                Codigo = x.Key,
                Descricao = x.Value
            }).ToList();

            // Parameters are read from the custom query of the first posted template; the result
            // may be null, and the helper below handles that.
            var camposDaQuery = ObterParametrosDaQuery(templateEmailDto.TemplatesEmail.FirstOrDefault()!);
            // Only query parameters that match a boleto field key are kept.
            var ret = ObterListaDeParametrosDaQuery(campos, camposDaQuery!);

            // Two lists are returned together: all available boleto fields, then the fields
            // already used by the query.
            return Ok(new RetornoDadosViewModel<List<DadosParaCombo>, List<DadosParaCombo>>(data, ret));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Returns the key/label pairs of boleto fields; ValidarQuery and ObterCamposDoBoleto both
    /// check query parameters against this list.
    /// </summary>
    private List<KeyValuePair<string, string>> ObterCampos()
    {
        var servico = _service.GetService<IServicoDeBoletoDeCobranca>();
        return servico.ObterCamposDoBoleto();
    }

    /// <summary>
    /// Passes the template's EmailQueryCustomizada to the string-template service, which returns a
    /// DataTable with one parameter name per row in column 0, or null.
    /// </summary>
    private DataTable? ObterParametrosDaQuery(TemplateEmail templatesEmail)
    {
        var template = _service.GetService<ITodasAsTemplateDeString>();
        var query = templatesEmail.EmailQueryCustomizada;
        return template.ObterParametrosDaQuery(query);
    }

    /// <summary>
    /// For each query parameter, adds an item for every boleto field whose key matches exactly
    /// after trimming the parameter. Each item gets the literal text '0' (quotes included) as its
    /// value. Parameters with no match are dropped; for example, parameters A and X with boleto
    /// fields A and B give one item, A.
    /// </summary>
    private List<DadosParaCombo> ObterListaDeParametrosDaQuery(List<KeyValuePair<string, string>> camposDoBoleto,
        DataTable parametrosDaQuery)
    {
        var ret = new List<DadosParaCombo>();

        // A null table yields an empty list rather than an exception.
        if (parametrosDaQuery == null) return ret;

        // Rows are kept in table order, so the result follows the order of parameters in the
        // query.
        foreach (DataRow row in parametrosDaQuery.Rows)
        {
            var campoDaQuery = row[0].ToString()!.Trim();
            foreach (var kvp in camposDoBoleto)
            {
                var campoDoBoleto = kvp.Key.ToString();
                // The comparison is ordinal and case-sensitive; only the query side is trimmed.
                if (campoDoBoleto.Equals(campoDaQuery))
                {
                    var boleto = new DadosParaCombo
                    {
                        Codigo = kvp.Key,
                        Descricao = "'0'"
                    };
                    ret.Add(boleto);
                }
            }
        }

        return ret;
    }


    /// <summary>
    ///     ObterParametrosDaQuery
    /// </summary>
    [Route("obterParametrosDaQuery")]
    [HttpPost]
    public IActionResult ObterParametrosDaQuery([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template de email");

            // Pairs each query parameter with the value the client sent at the same position.
            var ret = new List<DadosParaCombo>();
            var dataTable = ObterParametrosDaQuery(templateEmailDto.TemplatesEmail.FirstOrDefault()!);
            if (dataTable == null) return Ok(new TodasMensagensRetorno<List<DadosParaCombo>>(ret));

            // Values are matched by index, not by name: the first parameter row gets the first
            // CamposDaQuery description, and so on.
            var valoresDeRetorno = templateEmailDto.CamposDaQuery.Select(x => x.Descricao).ToList();

            var i = 0;

            // When there are more parameters than values, the extra ones get '0'; for example,
            // three parameters and two values give value1, value2, '0'. Extra values are ignored.
            foreach (DataRow row in dataTable.Rows)
            {
                var campoDaQuery = row[0].ToString()!.Trim();

                var boleto = new DadosParaCombo
                {
                    Codigo = campoDaQuery,
                    Descricao = i < valoresDeRetorno.Count ? valoresDeRetorno[i] : "'0'"
                };
                ret.Add(boleto);

                i++;
            }

            return Ok(new TodasMensagensRetorno<List<DadosParaCombo>>(ret));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    ///     ValidarQuery
    /// </summary>
    [Route("validarQuery")]
    [HttpPost]
    public IActionResult ValidarQuery([FromBody] TemplateEmailDto templateEmailDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.SomenteLeitura);

            if (templateEmailDto.TemplatesEmail == null || templateEmailDto.TemplatesEmail.Any() == false)
                throw new Exception("Não foi encontrada nenhuma template de email");

            var template = templateEmailDto.TemplatesEmail.FirstOrDefault();

            // The query text comes from the first posted template and is passed to the validation
            // with a null-forgiving operator.
            var query = template?.EmailQueryCustomizada;
            var campos = ObterCampos();

            // The user's parameter/value pairs become a DataTable so they can be checked against
            // the boleto fields and sent to the query validation.
            var paramentrosDoUsuarioDataTable = ObterDataTable(templateEmailDto.CamposDaQuery);

            // Every user parameter must be a known boleto field, otherwise an exception naming the
            // parameter is thrown before the query runs.
            var retornoValicaoDaQuery = ObterValidacaoDaQuery(paramentrosDoUsuarioDataTable, campos, query!);
            // A null validation result is treated as an invalid query and reported through the
            // Conflict response.
            if (retornoValicaoDaQuery == null) throw new Exception("Query Invalida! Impossivel atualizar a empresa!");
            var lista = MontarResultadoDaQuery(retornoValicaoDaQuery);
            return Ok(new TodasMensagensRetorno<List<DadosParaCombo>>(lista));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Checks that each value in column 0 of the parameter table (the Codigo column built by
    /// ObterDataTable) matches a boleto field key. It throws on the first parameter with no match,
    /// and only after all pass sends the query and parameters to
    /// ITodasAsTemplateDeString.ObterValidacaoDaQuery.
    /// </summary>
    private DataTable ObterValidacaoDaQuery(DataTable parametrosDaQuery,
        List<KeyValuePair<string, string>> camposDoBoleto, string query)
    {
        var template = _service.GetService<ITodasAsTemplateDeString>();

        // One unknown parameter stops the whole validation, so no partial result is ever returned.
        foreach (DataRow row in parametrosDaQuery.Rows)
        {
            var campoDaQuery = row[0].ToString()!.Trim();
            var ret = false;
            foreach (var kvp in camposDoBoleto)
            {
                var campoDoBoleto = kvp.Key.ToString();
                if (campoDoBoleto.Equals(campoDaQuery)) ret = true;
            }

            if (!ret)
                throw new Exception(
                    $"Parametro [{campoDaQuery}] não está na lista de parametros disponiveis!\nImpossivel validar a query!");
        }

        // The returned table is the validation result that MontarResultadoDaQuery flattens for the
        // client.
        return template.ObterValidacaoDaQuery(query, parametrosDaQuery);
    }

    /// <summary>
    /// Turns the posted combo items into a DataTable with one column per public DadosParaCombo
    /// property (name and type taken by reflection) and one row per item. Column 0 must be the
    /// property that ObterValidacaoDaQuery reads as the parameter name.
    /// </summary>
    private DataTable ObterDataTable(List<DadosParaCombo?> campos)
    {
        var dataTable = new DataTable();
        // Reading the columns by reflection keeps the table in step with the properties of
        // DadosParaCombo.
        foreach (var prop in typeof(DadosParaCombo).GetProperties())
        {
            dataTable.Columns.Add(prop.Name, prop.PropertyType);
        }

        // Row values are copied property by property into the columns of the same name.
        foreach (DadosParaCombo linha in campos)
        {
            var row = dataTable.NewRow();
            foreach (PropertyInfo prop in typeof(DadosParaCombo).GetProperties())
            {
                row[prop.Name] = prop.GetValue(linha);
            }

            dataTable.Rows.Add(row);
        }

        return dataTable;
    }

    /// <summary>
    /// Flattens the table into one combo item per cell, with the column name as Codigo and the cell
    /// text as Descricao, in row-major order; for example, 2 rows and 3 columns give 6 items.
    /// </summary>
    private List<DadosParaCombo> MontarResultadoDaQuery(DataTable dataTable)
    {
        var lista = new List<DadosParaCombo>();
        // An empty table gives an empty list.
        foreach (DataRow row in dataTable.Rows)
        {
            foreach (DataColumn columns in dataTable.Columns)
            {
                var retornoValorQuery = new DadosParaCombo();
                retornoValorQuery.Codigo = columns.ColumnName;
                retornoValorQuery.Descricao = row[columns].ToString();
                lista.Add(retornoValorQuery);
            }
        }

        return lista;
    }


    #endregion

    #region Componentes

    /// <summary>
    ///     ObterDadosAuxiliares
    /// </summary>
    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            var servico = _service.GetService<IServicoDeTemplateEmail>();
            var filtro = ObterDadosAuxiliaresFiltro();
            // Loads the template with code 0 only to read its StatusBoletos and TipoCobrancas
            // lists for the client's combos.
            var template = servico!.ObterPor(ValorZero);

            // The filter data and both lists go back in one response.
            return Ok(
                new RetornoDadosViewModel<TemplateEmailFiltroDto, List<TemplateEmailStatusBoleto>,
                    List<TemplateEmailTipoCobranca>>(
                    filtro, template!.StatusBoletos, template.TipoCobrancas));
        }
        catch (Exception e)
        {
            return Conflict(new MensagemErro<string>(e.Message));
        }
    }

    /// <summary>
    /// Builds the filter combos from the TemplateEmailTipoEnum and TemplateTipoEnvioEnum entries
    /// returned by ITodosOsEnumeradores.
    /// </summary>
    private TemplateEmailFiltroDto ObterDadosAuxiliaresFiltro()
    {
        var enumeradores = _service.GetService<ITodosOsEnumeradores>();
        var tipo = enumeradores!.ObterTodos<TemplateEmailTipoEnum>();
        // Codigo holds the entry's ID converted to int and then to text, so an ID that converts to
        // 2 gives Codigo "2"; Descricao holds the entry's Description.
        var tipos = tipo.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description })
            .ToList();

        var publico = enumeradores!.ObterTodos<TemplateTipoEnvioEnum>();
        var tipoEnvio = publico.Select(x =>
                new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description })
            .ToList();

        var dados = new TemplateEmailFiltroDto
            { Tipo = tipos, TipoEnvio = tipoEnvio };

        return dados;
    }

    #endregion
}
