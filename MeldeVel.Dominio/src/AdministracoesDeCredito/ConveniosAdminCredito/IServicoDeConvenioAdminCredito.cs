/*
 * Declares the service contract for credit-administration agreements: lookup, listing, saving,
 * removal and creation of a new agreement, plus agreement-to-branch links, user-field setup and a
 * layout display check keyed by institution.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.Filiais;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    public interface IServicoDeConvenioAdminCredito
    {
        ConvenioAdminCredito ObterPor(int convenioId);
        List<ConvenioAdminCredito> ObterTodos();
        void Salvar(ConvenioAdminCredito convenioAdminCredito);
        void Remover(ConvenioAdminCredito convenioAdminCredito);
        ConvenioAdminCredito NovoConvenio();
        List<ConvenioAdminCreditoFilial> ObterPor(List<Filial> filiais, ConvenioAdminCredito convenio);
        void CriacaoCamposDeUsuario();
        bool ExibirLayoutSeNecessario(EntidadeAdminEnum entidadeAdminEnum);
    }
}
