/*
 * Enumerator wrapper over OrigemDaLicencaDoContratoEnum with an empty body.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class OrigemDaLicencaDoContrato : BaseParaEnumerador<OrigemDaLicencaDoContratoEnum>
    {
    }
}
