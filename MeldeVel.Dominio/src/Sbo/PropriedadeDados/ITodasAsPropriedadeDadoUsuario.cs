/*
 * Contract that reads the data ownership properties assigned to a user name.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public interface ITodasAsPropriedadeDadoUsuario
    {
        List<PropriedadeDadoUsuario> ObterPor(string usuario);
    }
}
