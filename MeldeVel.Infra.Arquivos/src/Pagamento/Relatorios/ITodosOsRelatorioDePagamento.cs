/*
 * Contract for building a payment report as a PDF in a MemoryStream from report rows and a filter.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.Pagamento.Relatorios
{
    public interface ITodosOsRelatorioDePagamento
    {
        MemoryStream ObterRelatorioPdf(List<RelatorioPagamento> relatoriosPagamento, FiltroRelatorioPagamento filtroRelatorioPagamento, bool ajustarDpiNoPdf);
    }
}
