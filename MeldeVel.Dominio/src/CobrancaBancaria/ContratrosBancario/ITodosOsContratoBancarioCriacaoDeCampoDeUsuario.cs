/*
 * Creates groups of user fields; the first three methods default empresaLocal to null when a
 * caller omits it.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioCriacaoDeCampoDeUsuario
    {
        void CriarCamposDeUsuario(EmpresaLocal empresaLocal = null);
        void CriarCamposDeUsuarioQueryNfse(EmpresaLocal empresaLocal = null);
        void CriarCamposDeUsuarioIdentificaaoClienteNoDocumento(EmpresaLocal empresaLocal = null);
        /// <summary>
        /// empresaLocal has no default here, so every call must pass it.
        /// </summary>
        void CriarCamposDeUsuarioMultaJurosNoDocumento(EmpresaLocal empresaLocal);
    }
}
