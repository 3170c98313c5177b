/*
 * Repository for billing approval signatures: Adicionar takes one signature or a list, RemoverPor
 * takes a signature or an int id, and ObterPor filters by a list of document ids together with a
 * user string.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public interface ITodasAsAssinaturasAprovacaoCobranca
    {
        void Adicionar(AssinaturasAprovacaoCobranca assinaturaAprovacaoCobranca);

        void Adicionar(List<AssinaturasAprovacaoCobranca> assinaturasAprovacaoCobranca);

        void Atualizar(AssinaturasAprovacaoCobranca assinaturasAprovacaoCobranca);

        void RemoverPor(AssinaturasAprovacaoCobranca assinaturasAprovacaoCobranca);

        void RemoverPor(int assinaturaId);

        List<AssinaturasAprovacaoCobranca> ObterPor(List<string> documentoIds, string usuario);
    }
}
