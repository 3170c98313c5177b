/*
 * API controller routed under api/v3/App with a settable connection-string property and no
 * actions.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Servico.API.Controllers.Apps
{
    [Route("api/v3/[controller]")]
    public class AppController : ControllerBase
    {
        public IDbConnectionString DbConnectionString { get; set; }

        public AppController()
        {
        }
    }
}
