/*
 * Fiscal-data lookup for a company. It works for one document or parcel, for one document given
 * its type, id and NF-e flag, or in bulk for boleto parcels.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DadosFiscais
{
    public interface IServicoDeDadosFiscais
    {
        DadosFiscaisDocumento ObterDadosFiscais(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela);
        DadosFiscaisDocumento ObterDadosFiscaisPorDocumento(EmpresaLocal empresaLocal, int tipoDocumento, int documentoId, bool ehNfe);
        /// <summary>
        /// The bulk result is keyed by a tuple of document type and id. Here the type is a string,
        /// while ObterDadosFiscaisPorDocumento takes it as an int.
        /// </summary>
        Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento> ObterDadosFiscaisPorDocumentos(EmpresaLocal empresaLocal, List<BoletoDeCobrancaParcela> parcelas);
    }
}
