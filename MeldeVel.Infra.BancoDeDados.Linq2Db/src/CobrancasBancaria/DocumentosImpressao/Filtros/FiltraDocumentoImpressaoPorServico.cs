using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;

public class FiltraDocumentoImpressaoPorServico : IFiltraDocumentoImpressaoPorServico
{
    public ProcessoDoServicoEnum ProcessoDoServico { get; set; }
    public EmpresaLocal EmpresaLocal { get; set; }
    public int DocumentoId { get; set; }

    public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
    {
        // For the service a single document is asked for; the company and the process are read
        // by the service itself.
        if (DocumentoId <= 0)
            return null;

        return e => e.DocumentoId == DocumentoId;
    }
}
