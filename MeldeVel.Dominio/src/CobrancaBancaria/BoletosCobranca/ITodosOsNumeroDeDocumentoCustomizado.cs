using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Supplies the document number printed on a boleto for one instalment of one document.
    /// </summary>
    public interface ITodosOsNumeroDeDocumentoCustomizado
    {
        /// <summary>
        /// Método para obter o número do documento que será impresso no boleto de cobrança
        /// </summary>
        /// <param name="empresaLocal"></param>
        /// <param name="idDoDocumento"></param>
        /// <param name="parcelaId"></param>
        /// <returns></returns>
        string ObterPor(IEmpresaLocal empresaLocal, IdDoDocumento idDoDocumento, int parcelaId);
    }
}
