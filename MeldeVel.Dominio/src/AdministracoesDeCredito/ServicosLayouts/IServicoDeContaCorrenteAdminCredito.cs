using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts
{
    /// <summary>
    /// Builds the file object of a credit bureau layout for an agreement, with the branch's company
    /// as the sender.
    /// </summary>
    public interface IServicoDeContaCorrenteAdminCredito
    {
        IAdministracaoCredito ObterContaCorrente(Filial filial, string layout, ConvenioAdminCredito convenio);

        /// <summary>
        /// The labels and masks the agreement screen shows for the layout.
        /// </summary>
        IPropriedadeAdminCredito ObterPropriedadeAdminCredito(string layout);
    }
}
