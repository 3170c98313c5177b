/*
 * Stores BoletoDeCobrancaHistorico entries: reads all entries of one boletoId, and includes or
 * removes lists of them.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public interface ITodosOsBoletoDeCobrancaHistorico
    {
        List<BoletoDeCobrancaHistorico> ObterTodosPor(int boletoId);
        void Incluir(List<BoletoDeCobrancaHistorico> historicos);
        void Remover(List<BoletoDeCobrancaHistorico> historicos);
    }
}
