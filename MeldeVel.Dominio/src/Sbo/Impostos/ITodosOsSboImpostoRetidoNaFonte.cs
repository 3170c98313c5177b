using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.Impostos
{
    /// <summary>
    /// The withholding taxes of a SAP document.
    /// </summary>
    public interface ITodosOsSboImpostoRetidoNaFonte
    {
        /// <summary>
        /// One row per tax code of the document's withholding lines, with the amounts summed; a
        /// total below the minimum of the code's withholding type is not withheld (zero). Only the
        /// taxes withheld at payment are returned.
        /// </summary>
        List<SboImpostoRetidoNaFonte> ObterPor(IEmpresaLocal empresaLocal, IdDoDocumento idDoDocumento,
            CategoriaDocumentoEnum categoria = CategoriaDocumentoEnum.Pagamento);
    }
}
