using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.SequenciaDocumento
{
    /// <summary>
    /// The invoice number sequences of SAP (NFN1).
    /// </summary>
    public interface ITodosOsSboSequenciaNotaFiscal
    {
        List<SboSequenciaNotaFiscal> ObterTodas();
        List<SboSequenciaNotaFiscal> ObterPor(string modeloId);
        SboSequenciaNotaFiscal ObterPor(int codigo);

        /// <summary>
        /// The sequences of the model id or of the document model code (ONFM), leaving out the
        /// cancellation sequence; in the database of the local company when it has one.
        /// </summary>
        List<SboSequenciaNotaFiscal> ObterTodasPor(string modeloId, string codigoModeloDocumento, IEmpresaLocal empresaLocal = null);
    }
}
