using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros
{
    /// <summary>
    /// Boletos in one of the given boleto statuses.
    /// </summary>
    public interface IFiltraAdminCreditoRemessaLinhaPorStatusBoleto : IFiltraAdminCreditoRemessaLinha
    {
        List<StatusDeBoletoEnum> BoletoStatus { get; set; }
    }
}
