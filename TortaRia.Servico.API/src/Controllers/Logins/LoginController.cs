/*
 * Issues tokens to clients whose `ClientId`/`ClientSecret` pair matches an entry in the injected
 * `Ambientes`. A match wraps the login in a `SessionContext`, whose `ObterToken` builds the result
 * from `TokenConfigurations`. Outside Development, `LicenseCheckService.CheckLicense` then runs on
 * the matched entry before the result is returned. The work is synchronous, with `Task.FromResult`
 * supplying the `Task` return type. Any exception, including one from the license check, turns
 * into a 409 Conflict.
 */
using TortaRia.Servico.API.Controllers.Apps;
using TortaRia.Servico.API.Inicializacao;
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using TortaRia.Servico.API.Licenciamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Servico.API.Controllers.Logins;

[AllowAnonymous]
public class LoginController : AppController
{
    private readonly TokenConfigurations _tokenConfigurations;
    private readonly LicenseCheckService _licenseCheckService;
    private readonly Ambientes _ambientes;
    private readonly IHostEnvironment _hostEnvironment;

    public LoginController(Ambientes ambientes, TokenConfigurations tokenConfigurations, IHostEnvironment hostEnvironment, LicenseCheckService licenseCheckService)
    {
        _ambientes = ambientes;
        _tokenConfigurations = tokenConfigurations;
        _hostEnvironment = hostEnvironment;
        _licenseCheckService = licenseCheckService;
    }

    [Route("login")]
    [HttpPost]
    [AllowAnonymous]
    public Task<IActionResult> Autenticacao([FromBody] ClientLogin clientLogin)
    {
        try
        {
            // Both values must match on the same entry; if several entries match, the first one
            // wins.
            var ambiente = _ambientes.FirstOrDefault(x =>
                x.ClientId == clientLogin.ClientId && x.ClientSecret == clientLogin.ClientSecret);

            if (ambiente == null)
            {
                // A wrong id and a wrong secret get the same 401 message, so the reply does not
                // say which one failed.
                return Task.FromResult<IActionResult>(Unauthorized(new
                {
                    Mensagem = $"Usuário ou senha inválidos"
                }));
            }

            var sessionContext = new SessionContext
            {
                ClientLogin = clientLogin,
            };
            
            // The token is built before the license check, so if `CheckLicense` throws, the token
            // is discarded and the catch returns 409 instead.
            var resultadoLogin = sessionContext.ObterToken(_tokenConfigurations);

            // Development hosts skip the license check entirely.
            if (!_hostEnvironment.IsDevelopment())
            {
                _licenseCheckService.CheckLicense(ambiente);
            }

            return Task.FromResult<IActionResult>(Ok(resultadoLogin));
        }
        catch (Exception ex)
        {
            // Errors come back as 409 rather than 500, with the client id and the exception text
            // echoed to the caller.
            return Task.FromResult<IActionResult>(Conflict(new
            {
                ClientId = clientLogin.ClientId,
                Erro = ex.Message
            }));
        }
    }
}
