/*
 * Service contract for DANFE and XML handling of fiscal documents. It exposes model lists for
 * NF-e, NFS-e, 21 and 22, the authorized status codes, status checks and DANFE and XML file names.
 * It also covers batch DANFE printing with optional logging and progress, and filtering print
 * documents by authorization or by NFS-e serial.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public interface IServicoDeDanfeXml
    {
        List<string> ModelosNfe { get; }
        List<string> ModelosNfse { get; }
        List<string> ModeloNf21 { get; }
        List<string> ModeloNf22 { get; }
        /// <summary>
        /// Authorized statuses are held as integers, one list shared by NF-e and NFS-e.
        /// </summary>
        List<int> StatusNfeNfseAutorizada { get; }

        /// <summary>
        /// The NFS-e check returns a bool, while the NF-e check below returns nothing.
        /// </summary>
        bool ValidarStatusParaNfse(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, string modeloDescricao);
        void ValidarStatusParaNfe(DocumentoOuParcela documentoOuParcela, EmpresaLocal empresaLocal, string modeloDescricao);
        string ObterNomeDoDanfe(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela);
        string ObterNomeDoXml(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela);
        /// <summary>
        /// The progress callback here takes one integer and a message, unlike the two-integer
        /// callbacks in the cheque services. The error logger receives a string and an object. All
        /// optional arguments default to null.
        /// </summary>
        void ImprimirDanfe(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentos, Action<string, object> logDeErroServico = null, ParametroCobranca parametroCobranca = null, Action<int, string> progressoArgs = null);
        List<DocumentoImpressao> ObterPorAutorizacao(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao);
        string ObterSerialNfse(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela);
        List<DocumentoImpressao> ObterComSerialNfse(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao);
    }
}
