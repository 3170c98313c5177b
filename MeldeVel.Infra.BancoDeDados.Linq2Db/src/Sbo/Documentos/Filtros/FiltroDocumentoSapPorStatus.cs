/*
 * Keeps documents whose Status is in the Status list and whose Cancelado column holds "Y" when
 * Cancelado is true, or "N" when it is false.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

public class FiltroDocumentoSapPorStatus : IFiltroDocumentoSapPorStatus
{
    private const string CanceladoSim = "Y";
    private const string CanceladoNao = "N";
    public List<string> Status { get; set; }

    public bool Cancelado { get; set; }

    public Expression<Func<DocumentoDoSap, bool>> ObterExpressaoParaFiltro()
    {
        // The flag is read once here, so changing Cancelado later does not switch the returned
        // expression. Status, however, is read at evaluation.
        if (Cancelado)
            return s => Status.Contains(s.Status) && s.Cancelado == CanceladoSim;
        
        return s => Status.Contains(s.Status) && s.Cancelado == CanceladoNao;
    }
}
