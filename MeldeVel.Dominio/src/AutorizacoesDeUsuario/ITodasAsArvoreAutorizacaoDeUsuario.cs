/*
 * Read-only repository for the user authorization tree: nodes are found by string id, listed in
 * full, or listed by parent id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface ITodasAsArvoreAutorizacaoDeUsuario
    {
        ArvoreAutorizacaoDeUsuario ObterPor(string id);

        List<ArvoreAutorizacaoDeUsuario> ObterTodas();

        List<ArvoreAutorizacaoDeUsuario> ObterTodasPor(string paiId);
    }
}
