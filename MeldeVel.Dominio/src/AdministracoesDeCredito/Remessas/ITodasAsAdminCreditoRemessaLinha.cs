using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// Persistence of the boletos of the remessas, and the search of boletos that can go in one.
    /// </summary>
    public interface ITodasAsAdminCreditoRemessaLinha
    {
        void Incluir(List<AdminCreditoRemessaLinha> remessaBoletos);
        List<AdminCreditoRemessaLinha> ObterPor(int remessaId, int tipoMovimentoId);
        List<AdminCreditoRemessaLinha> ObterPor(List<int> boletosIds, int tipoMovimentoId);
        List<AdminCreditoRemessaLinha> ObterPor(IFiltraAdminCreditoRemessaLinha[] filtros);
        void Remover(int remessaId);
        void Remover(List<int> codigoArquivo);
    }
}
