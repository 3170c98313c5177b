/*
 * Checks, for both TortaRia.Web.API and TortaRia.Servico.API, that ObterToken encrypts the same
 * session differently on each call and that the API's ActionFilter restores it. The filter is
 * given a request whose user carries the encrypted SS1_DE value, and it must fill the connected
 * company and user from it. SessaoDoToken pulls the claim out of the JWT with ReadJwtToken, which
 * parses the token without validating it. ContextoComASessao builds an ActionExecutingContext
 * whose HttpContext user holds only that claim. Within each test, ObterToken and the filter
 * receive the same TokenConfigurations instance.
 */
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Moq;
using Xunit;
using ServicoApi = TortaRia.Servico.API.Inicializacao.Configuracoes;
using WebApi = TortaRia.Web.API.Inicializacao;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The login token of TortaRia.Web.API and TortaRia.Servico.API carries the session encrypted in the SS1_DE claim,
/// which each API's ActionFilter reads back on every request. The same session logged in twice must not give the
/// same cipher text.
/// </summary>
public class TestesDaSessaoNoTokenDasApis
{
    /// <summary>
    /// Shared by both tests as SymmetricSecurityKey. The string is 49 characters long.
    /// </summary>
    private const string Chave = "chave-de-teste-das-apis-com-mais-de-32-caracteres";

    [Fact]
    public void WebApi_cifra_a_mesma_sessao_de_outra_forma_a_cada_login_e_o_filtro_a_le()
    {
        var configuracao = new WebApi.TokenConfigurations { SymmetricSecurityKey = Chave, Audience = "a", Issuer = "i", TokenLifetimeInMinutes = 60 };
        // The session that the filter must rebuild: company database SBO_TESTE, user manager and
        // its password.
        var sessao = new WebApi.SessionContext { UsuarioESenha = new WebApi.UsuarioESenha { CompanyDb = "SBO_TESTE", UserName = "manager", Password = "senha-do-sap" } };

        var primeira = SessaoDoToken(TortaRia.Web.API.Controllers.Apps.ContollerExtentions.ObterToken(sessao, configuracao).Token);
        var segunda = SessaoDoToken(TortaRia.Web.API.Controllers.Apps.ContollerExtentions.ObterToken(sessao, configuracao).Token);
        // Logging in twice with an identical session must produce different SS1_DE values. Equal
        // values would mean the encryption gives the same output for the same input.
        Assert.NotEqual(primeira, segunda);

        // SetupAllProperties makes the mocked properties keep whatever the filter assigns, so the
        // assertions read back what it wrote.
        var empresa = new Mock<IEmpresaDoSapConectada>().SetupAllProperties();
        var usuario = new Mock<IUsuarioConectado>().SetupAllProperties();
        // The Ambientes entry's CompanyDb matches the session's, and the second token's claim is
        // the one decrypted.
        new WebApi.ActionFilter(configuracao, new WebApi.Ambientes { new() { CompanyDb = "SBO_TESTE" } }, new WebApi.DbConnectionString(), empresa.Object, usuario.Object)
            .OnActionExecuting(ContextoComASessao(segunda));
        Assert.Equal("SBO_TESTE", empresa.Object.CompanyDb);
        Assert.Equal("manager", usuario.Object.UserName);
        // All three values come from the decrypted UsuarioESenha.
        Assert.Equal("senha-do-sap", usuario.Object.Password);
    }

    [Fact]
    public void ServicoApi_cifra_a_mesma_sessao_de_outra_forma_a_cada_login_e_o_filtro_a_le()
    {
        var configuracao = new ServicoApi.TokenConfigurations { SymmetricSecurityKey = Chave, Audience = "a", Issuer = "i", TokenLifetimeInMinutes = 60 };
        // This API's session holds only client credentials and no SAP user.
        var sessao = new ServicoApi.SessionContext { ClientLogin = new TortaRia.Servico.API.Inicializacao.ClientLogin { ClientId = "cliente-1", ClientSecret = "segredo" } };

        var primeira = SessaoDoToken(TortaRia.Servico.API.Controllers.Apps.ContollerExtentions.ObterToken(sessao, configuracao).Token);
        var segunda = SessaoDoToken(TortaRia.Servico.API.Controllers.Apps.ContollerExtentions.ObterToken(sessao, configuracao).Token);
        Assert.NotEqual(primeira, segunda);

        var empresa = new Mock<IEmpresaDoSapConectada>().SetupAllProperties();
        var usuario = new Mock<IUsuarioConectado>().SetupAllProperties();
        // The user name is not in the session, so it must come from this entry, matched by
        // ClientId "cliente-1": UserName ends up as its SapUser, "manager".
        var ambientes = new ServicoApi.Ambientes { new() { ClientId = "cliente-1", CompanyDb = "SBO_TESTE", SapUser = "manager" } };
        new ServicoApi.ActionFilter(configuracao, ambientes, new TortaRia.Servico.API.Inicializacao.DbConnectionString(), empresa.Object, usuario.Object)
            .OnActionExecuting(ContextoComASessao(segunda));
        Assert.Equal("SBO_TESTE", empresa.Object.CompanyDb);
        Assert.Equal("manager", usuario.Object.UserName);
    }

    /// <summary>
    /// Single throws if the token has no SS1_DE claim or has more than one.
    /// </summary>
    private static string SessaoDoToken(string token) =>
        new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.Single(c => c.Type == "SS1_DE").Value;

    private static ActionExecutingContext ContextoComASessao(string sessao)
    {
        // A non-empty authentication type ("Login") makes the identity count as authenticated.
        var http = new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("SS1_DE", sessao) }, "Login")) };
        var controlador = new ControladorDeTeste { ControllerContext = new ControllerContext { HttpContext = http } };
        return new ActionExecutingContext(new ActionContext(http, new RouteData(), new ActionDescriptor()), new List<IFilterMetadata>(),
            new Dictionary<string, object>(), controlador);
    }

    /// <summary>
    /// An empty controller, needed only because ActionExecutingContext takes a controller object;
    /// its ControllerContext shares the same HttpContext.
    /// </summary>
    private class ControladorDeTeste : ControllerBase
    {
    }
}
