/*
 * Declares producing a payment report as a PDF in a MemoryStream from a FiltroRelatorioPagamento.
 */
namespace MeldeVel.Dominio.Pagamentos.RelatoriosPagamento;
public interface IServicoRelatorioPagamento
{
    System.IO.MemoryStream ObterRelatorioPdf(MeldeVel.Infra.Arquivos.Pagamento.Relatorios.FiltroRelatorioPagamento filtroRelatorioPagamento);
}
