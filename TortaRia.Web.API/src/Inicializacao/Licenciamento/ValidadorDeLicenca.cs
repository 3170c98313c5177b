/*
 * Implements IValidadorDeLicenca by passing the per-company license check for a list of companies
 * on to the injected IValidadorDeLicenciamento.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.Licenciamentos;

namespace TortaRia.Web.API.Inicializacao.Licenciamento
{
    public class ValidadorDeLicenca : IValidadorDeLicenca
    {
        private readonly IValidadorDeLicenciamento _validadorDeDeLicenciamento;

        public ValidadorDeLicenca(IValidadorDeLicenciamento validadorDeLicenciamento)
        {
            _validadorDeDeLicenciamento = validadorDeLicenciamento;
        }

        public void VerificarLicenciamento(List<EmpresaLicenciamento> empresas)
        {
            _validadorDeDeLicenciamento.VerificarLicenciamento(empresas);
        }

        public void ChecarOuInicializarLicenca(string bancoDeDados)
        {
        }
    }
}
