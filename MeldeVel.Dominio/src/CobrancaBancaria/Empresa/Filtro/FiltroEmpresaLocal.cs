/*
 * Filter criteria for looking up local companies by code lists and branch code lists. The four
 * SwaggerIgnore members are left out of the generated API schema.
 */
using Swashbuckle.AspNetCore.Annotations;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro
{
    public class FiltroEmpresaLocal
    {
        public List<int> Codigos { get; set; }

        [SwaggerIgnore]
        public string BancoDeDados { get; set; }

        public List<int> CodigosDeFilial { get; set; }

        [SwaggerIgnore]
        public bool ServicoHabilitado { get; set; }

        [SwaggerIgnore]
        public bool ImpressaoAutomatica { get; set; }

        [SwaggerIgnore]
        public bool EnviarBoletoDanfeXml { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them or enumerate them
        /// without a null check.
        /// </summary>
        public FiltroEmpresaLocal()
        {
            Codigos = new List<int>();
            CodigosDeFilial = new List<int>();
        }
    }
}
