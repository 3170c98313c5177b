/*
 * Creates user fields for payer data on the partner address; empresaLocal is null when a caller
 * omits it.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public interface ITodasConfiguracoesGeraisCriarCampoUsuario
    {
        void CriarCamposDeDadosPagadorNoEnderecoPn(EmpresaLocal empresaLocal = null);
    }
}
