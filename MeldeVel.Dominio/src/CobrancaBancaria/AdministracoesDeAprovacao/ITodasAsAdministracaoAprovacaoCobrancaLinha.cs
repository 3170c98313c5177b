/*
 * Repository for the lines of a billing approval administration, handled in lists; RemoverPor
 * either deletes by the parent administration id or removes an explicit list of lines, and
 * ObterPor reads lines by parent id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public interface ITodasAsAdministracaoAprovacaoCobrancaLinha
    {
        void Adicionar(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas);

        void Atualizar(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas);

        void RemoverPor(int administracaoAprovacaoCobrancaId);

        void RemoverPor(List<AdministracaoAprovacaoCobrancaLinha> administracaoAprovacaoCobrancaLinhas);

        List<AdministracaoAprovacaoCobrancaLinha> ObterPor(int administracaoAprovacaoCobrancaId);
    }
}
