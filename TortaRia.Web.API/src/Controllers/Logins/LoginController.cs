/*
 * Offers anonymous login and the list of SAP environments a client can log into. Login picks the
 * configured environment by CompanyDb and authenticates through ILoginApi. It then builds a token
 * from the token configuration and runs the license check, returning the token only if that check
 * does not throw. Both actions turn exceptions into 409 responses.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.Inicializacao;
using TortaRia.Web.API.Inicializacao.Integridade;
using TortaRia.Web.API.Inicializacao.Licenciamento;
using TortaRia.Web.API.Inicializacao.ServiceLayers;
using TortaRia.Web.API.ViewModels.Auxiliares;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TortaRia.Web.API.Controllers.Logins
{
    [Route("api/[controller]")]
    public class LoginController : AppController
    {
        private readonly ILoginApi _loginApi;
        private readonly Ambientes _ambientes;
        private readonly TokenConfigurations _tokenConfigurations;
        private readonly LicenseCheckService _licenseCheckService;
        private readonly IHostEnvironment _hostEnvironment;
        private readonly IServiceProvider _service;

        public LoginController(ILoginApi loginApi,
            Ambientes ambientes,
            TokenConfigurations tokenConfigurations,
            LicenseCheckService licenseCheckService,
            IHostEnvironment hostEnvironment,
            IServiceProvider service)
        {
            _loginApi = loginApi;
            _ambientes = ambientes;
            _tokenConfigurations = tokenConfigurations;
            _licenseCheckService = licenseCheckService;
            _hostEnvironment = hostEnvironment;
            _service = service;
        }

        [Route("login")]
        [HttpPost]
        [AllowAnonymous]
        public async Task<IActionResult> Autenticacao([FromBody] UsuarioESenha usuarioESenha)
        {
            try
            {
                // CompanyDb must match a configured environment exactly. An unknown value throws
                // with the requested name, and the catch returns that text as Erro.
                var ambienteDoSap = _ambientes.FirstOrDefault(x => x.CompanyDb == usuarioESenha.CompanyDb) ?? throw new Exception($"Não encontrado banco de dados [{usuarioESenha.CompanyDb}]");

                var requestLogin = new LoginRequest
                {
                    AmbienteDoSap = ambienteDoSap,
                    UsuarioESenha = usuarioESenha,
                };

                var login = _loginApi.Login(requestLogin);
                var autenticado = login.ObterToken(_tokenConfigurations);

                // The license check runs after the token is built, so a license failure discards
                // the token and the caller gets 409 instead.
                _licenseCheckService.CheckLicense(ambienteDoSap, usuarioESenha);

                return Ok(autenticado);
            }
            catch (Exception ex)
            {
                // The failure body echoes the submitted user name as Login, alongside the error
                // message.
                return Conflict(new
                {
                    Login = usuarioESenha.UserName,
                    Erro = ex.Message,
                });
            }
        }

        [Route("Ambientes")]
        [HttpGet]
        [AllowAnonymous]
        public IActionResult ObterAmbientes()
        {
            // This local named Ok hides the inherited Ok method inside this action, which is why
            // the success path calls base.Ok.
            IActionResult Ok;
            try
            {
                // Each environment becomes a combo entry, with CompanyDb as the code that login
                // matches against and Name as the label.
                var lista = _ambientes.Select(x => new DadosParaCombo
                {
                    Codigo = x.CompanyDb,
                    Descricao = x.Name,
                })
                .ToList();

                Ok = base.Ok(lista);
            }
            catch (Exception erro)
            {
                // Unlike the login error, this error body also includes the stack trace.
                Ok = Conflict(new
                {
                    Message = erro.Message,
                    Stack = erro.StackTrace,
                });
            }

            return Ok;
        }

    }
}
