/*
 * Reads ParcelaDocumentoComBoleto records for one document id and type, or for lists of ids and
 * types.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public interface ITodasAsParcelaDocumentoComBoleto
    {
        List<ParcelaDocumentoComBoleto> ObterPor(int documentoId, int tipoDocumento);

        List<ParcelaDocumentoComBoleto> ObterPor(List<int> documentoIds, List<int> tiposDocumento);
    }
}
