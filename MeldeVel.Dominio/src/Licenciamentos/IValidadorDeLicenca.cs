/*
 * Declares license checks: one over a list of companies, one for a single database name.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Licenciamentos
{
    public interface IValidadorDeLicenca
    {
        void VerificarLicenciamento(List<EmpresaLicenciamento> empresas);
        void ChecarOuInicializarLicenca(string bancoDeDados);
    }
}
