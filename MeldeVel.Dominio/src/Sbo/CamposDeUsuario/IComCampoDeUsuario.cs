/*
 * Lets an entity carry user fields as a string-keyed dictionary of object values.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.CamposDeUsuario
{
    public interface IComCampoDeUsuario
    {
        Dictionary<string,object> CamposDeUsuario { get; set; }
    }
}
