/*
 * Runs before each MVC action and turns an encrypted session claim into per-request connection
 * context. It decrypts the claim, finds the Ambiente whose ClientId matches, and updates
 * IDbConnectionStringByServico from it. That object's values are then copied into the connected
 * company and user holders, an AppController, and any action argument of the matching interface
 * type.
 */
using System;
using System.Linq;
using System.Security.Claims;
using TortaRia.Web.API.Extensions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;

namespace TortaRia.Servico.API.Inicializacao.Configuracoes;

public class ActionFilter : IActionFilter
{
    private readonly TokenConfigurations _tokenConfigurations;
    private readonly Ambientes _ambientes;
    private readonly IDbConnectionStringByServico _dbConnectionStringByRequest;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioDoSapConectado;

    public ActionFilter(
        TokenConfigurations tokenConfigurations, Ambientes ambientes,
        IDbConnectionStringByServico dbConnectionStringByRequest,
        IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioDoSapConectado)
    {
        _tokenConfigurations = tokenConfigurations;
        _ambientes = ambientes;
        _dbConnectionStringByRequest = dbConnectionStringByRequest;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioDoSapConectado = usuarioDoSapConectado;
    }

    public void OnActionExecuting(ActionExecutingContext context)
    {
        // Only controllers deriving from ControllerBase are handled; any other action passes
        // through untouched.
        if (context.Controller is not Microsoft.AspNetCore.Mvc.ControllerBase controller)
            return;
        
        var claim = controller.User.FindFirst(x => x.Type == SessionContext.StoredContext)?.Value ?? string.Empty;
        // A request without this claim, such as an anonymous one, leaves every injected context
        // object as it was.
        if (string.IsNullOrWhiteSpace(claim))
        {
            return;
        }

        // The claim is decrypted with the token configuration's symmetric key, and a null result
        // aborts the request with an exception.
        var sessionContext = claim.DeserializerCrypt<SessionContext>(_tokenConfigurations.SymmetricSecurityKey) ?? throw new Exception("Impossível Descriptar SessionContext");

        // This is an exact, case-sensitive ClientId match against the registered Ambientes. A
        // missing ClientLogin gives a null id, which matches only an Ambiente whose ClientId is
        // also null.
        var ambiente = _ambientes.FirstOrDefault(x => string.Equals(x.ClientId, sessionContext.ClientLogin?.ClientId))
                       ?? throw new Exception("Não encontrado ambiente ambiente para o Client Id " + sessionContext.ClientLogin?.ClientId);


        // This must run before the assignments below, which read the values it sets.
        _dbConnectionStringByRequest.UpdateBy(ambiente, sessionContext.ClientLogin);


        // Atualiza contexto da aplicaão com base no Db do sessionContext
        
        _empresaDoSapConectada.CompanyDb = _dbConnectionStringByRequest.CompanyDb;
        // NomeDaEmpresa also receives the database name, not a separate company name.
        _empresaDoSapConectada.NomeDaEmpresa = _dbConnectionStringByRequest.CompanyDb;
        _empresaDoSapConectada.IsHana = _dbConnectionStringByRequest.IsHana;
        _empresaDoSapConectada.AmbienteCloud = _dbConnectionStringByRequest.AmbienteCloud;

        _usuarioDoSapConectado.UserName = _dbConnectionStringByRequest.UserName;
        _usuarioDoSapConectado.Password = _dbConnectionStringByRequest.Password;

        if (context.Controller is Controllers.Apps.AppController appController)
        {
            appController.DbConnectionString = _dbConnectionStringByRequest;
        }

        // Each argument whose value implements IDbConnectionStringApi is replaced by the
        // per-request instance. Null arguments don't match the type test and stay null.
        foreach (var kvp in context.ActionArguments)
        {
            if (kvp.Value is IDbConnectionStringApi)
            {
                context.ActionArguments[kvp.Key] = _dbConnectionStringByRequest;
            }
        }
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
        return;
    }
}
