/*
 * Runs before each controller action and sets up the database context for that call. It reads the
 * encrypted "SS1_DE" claim from the signed-in user and decrypts it into a SessionContext. It then
 * takes the configured Ambiente whose CompanyDb matches the session's and points the injected
 * connection object at it. Company and user details are copied from that object into the
 * connected-company and connected-user objects. The connection object is also handed to
 * AppController instances and to matching action arguments. OnActionExecuted does nothing.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.Extensions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace TortaRia.Web.API.Inicializacao;

public class ActionFilter(
    TokenConfigurations tokenConfigurations
    , Ambientes ambientes
    , IDbConnectionStringByRequest dbConnectionStringByRequest
    , IEmpresaDoSapConectada empresaDoSapConectada
    , IUsuarioConectado usuarioDoSapConectado) : IActionFilter
{
    private readonly TokenConfigurations _tokenConfigurations = tokenConfigurations;
    private readonly Ambientes _ambientes = ambientes;
    private readonly IDbConnectionStringByRequest _dbConnectionStringByRequest = dbConnectionStringByRequest;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada = empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioDoSapConectado = usuarioDoSapConectado;

    public void OnActionExecuting(ActionExecutingContext context)
    {
        SessionContext sessionContext;
        // Without a ControllerBase there is no User to read claims from, so the action runs with
        // the injected objects left as they are.
        if (context.Controller is not ControllerBase controller)
        {
            return;
        }

        // A missing claim becomes an empty string, so the blank check below covers both absence
        // and an empty value.
        string ss1DeValue = controller.User.FindFirst(x => x.Type == "SS1_DE")?.Value ?? string.Empty;

        // Calls without the session claim return here, so the connection, company and user objects
        // keep whatever values they were created with.
        if (string.IsNullOrWhiteSpace(ss1DeValue))
        {
            return;
        }

        // The claim is decrypted with the configured symmetric key. A null result throws, which
        // stops the action before it runs.
        sessionContext = SerializerExtentions.DeserializerCrypt<SessionContext>(ss1DeValue, _tokenConfigurations.SymmetricSecurityKey) 
                                    ?? throw new Exception("Impossível Descriptar SessionContext");

        // The match is an exact, case-sensitive string comparison on CompanyDb. If no Ambiente
        // matches, the exception names the CompanyDb that was looked for.
        Ambiente ambiente = _ambientes.FirstOrDefault(x => x.CompanyDb == sessionContext.UsuarioESenha?.CompanyDb) 
                                    ?? throw new Exception($"Não encontrado ambiente com o CompanyDB [{sessionContext.UsuarioESenha.CompanyDb}]");

        // This must run before the copies below, because they read CompanyDb, IsHana,
        // AmbienteCloud and Password back from the updated connection object.
        _dbConnectionStringByRequest.UpdateBy(ambiente, sessionContext.UsuarioESenha);
        _empresaDoSapConectada.CompanyDb = _dbConnectionStringByRequest.CompanyDb;
        // NomeDaEmpresa receives the CompanyDb value, the same value given to CompanyDb.
        _empresaDoSapConectada.NomeDaEmpresa = _dbConnectionStringByRequest.CompanyDb;
        _empresaDoSapConectada.IsHana = _dbConnectionStringByRequest.IsHana;
        _empresaDoSapConectada.AmbienteCloud = _dbConnectionStringByRequest.AmbienteCloud;
        _usuarioDoSapConectado.UserName = sessionContext.UsuarioESenha.ObterCodigoDoUsuarioSap();
        _usuarioDoSapConectado.Password = _dbConnectionStringByRequest.Password;

        // Only controllers deriving from AppController get the connection object through a
        // property; other controllers get it only through action arguments.
        if (context.Controller is AppController appController)
        {
            appController.DbConnectionString = _dbConnectionStringByRequest;
        }


        // An argument whose runtime value implements IDbConnectionStringApi is replaced by the
        // shared connection object. A null argument value fails the type test and is left alone.
        foreach (var arg in context.ActionArguments)
        {
            if (arg.Value is IDbConnectionStringApi)
            {
                context.ActionArguments[arg.Key] = _dbConnectionStringByRequest;
            }
        }
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
    }
}
