/*
 * Gives derived API controllers a publicly settable IDbConnectionString property on top of
 * ControllerBase.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.Apps;

public class AppController  : ControllerBase
{
    public IDbConnectionString DbConnectionString { get; set; }
}
