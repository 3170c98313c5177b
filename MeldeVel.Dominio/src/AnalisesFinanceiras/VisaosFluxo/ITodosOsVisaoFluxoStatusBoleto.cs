/*
 * Repository for a flow view's boleto statuses, loaded by view id and written in lists, with the
 * same shape as the other flow view child repositories.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    public interface ITodosOsVisaoFluxoStatusBoleto
    {
        List<VisaoFluxoStatusBoleto> ObterPor(int visaoFluxoId);

        void Incluir(List<VisaoFluxoStatusBoleto> statusBoletos);

        void Atualizar(List<VisaoFluxoStatusBoleto> statusBoletos);

        void Remover(List<VisaoFluxoStatusBoleto> statusBoletos);
    }
}
