/*
 * Persistence contract for record history: read by one boleto code or by a list of them, and
 * insert a list of entries.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    public interface ITodosOsArquivosAdminCreditoHistorico
    {
        List<ArquivosAdministracaoDeCreditoHistorico> ObterTodosPor(int codigoBoleto);
        List<ArquivosAdministracaoDeCreditoHistorico> ObterTodosPor(List<int> codigosBoleto);
        void Incluir(List<ArquivosAdministracaoDeCreditoHistorico> historicos);
    }
}
