/*
 * Implements IValidadorDeLicenca for the API, taking the licensing validator through its primary
 * constructor; its members accept either a company list or a database name.
 */
using System.Collections.Generic;
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.Licenciamentos;

namespace TortaRia.Servico.API.Licenciamento;

public class ValidadorDeLicenca(IValidadorDeLicenciamento validadorDeLicenciamento) : IValidadorDeLicenca
{
    public void VerificarLicenciamento(List<EmpresaLicenciamento> empresas)
    { }

    public void ChecarOuInicializarLicenca(string bancoDeDados)
    { }
}
