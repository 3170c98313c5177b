/*
 * Declares a document-print filter built from three values at once: a ProcessoDoServicoEnum
 * process, the EmpresaLocal company and one integer document id.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public interface IFiltraDocumentoImpressaoPorServico : IFiltraDocumentoImpressao
    {
        ProcessoDoServicoEnum ProcessoDoServico { get; set; }
        EmpresaLocal EmpresaLocal { get; set; }
        int DocumentoId { get; set; }
    }
}
