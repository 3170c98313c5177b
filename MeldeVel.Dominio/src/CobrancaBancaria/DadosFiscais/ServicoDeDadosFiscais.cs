/*
 * Finds the fiscal note data (access key, issue date, value, number, and sometimes series and
 * status) for a billing document. It works either for one document or in batch for a list of
 * boleto installments. Company flags choose the source: UsarNfeTerceiro routes to the repositories
 * picked by SoftwareTerceiroNfeEnum and overrides the tax flags; otherwise UsaTaxNfe and
 * UsaTaxNfse choose the invoice-process or tax-document repository. Every path ends in
 * MontarDadosFiscais, which drops any record with an empty key. So a missing note and a note
 * without a key both come back as null, or are absent from the dictionary. The class keeps no
 * state beyond the injected repositories.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.DadosFiscais
{
    public class ServicoDeDadosFiscais : IServicoDeDadosFiscais
    {
        /// <summary>
        /// Only supplies the lists of model codes that classify a document as NFe or NFSe.
        /// </summary>
        private readonly IServicoDeDanfeXml _servicoDeDanfeXml;
        private readonly ITodasAsInvoiceProcesso _todasAsInvoiceProcesso;
        private readonly ITodosOsTaxOneDocumento _todosOsTaxOneDocumento;
        private readonly ITodasAsNfesSkil _todasAsNfesSkil;
        private readonly ITodasAsNfsesSkil _todasAsNfsesSkil;
        private readonly ITodasAsNfeObtaVan _todasAsNfeObtaVan;
        private readonly ITodasAsNfseObtaVan _todasAsNfseObtaVan;

        public ServicoDeDadosFiscais(
            IServicoDeDanfeXml servicoDeDanfeXml,
            ITodasAsInvoiceProcesso todasAsInvoiceProcesso,
            ITodosOsTaxOneDocumento todosOsTaxOneDocumento,
            ITodasAsNfesSkil todasAsNfesSkil,
            ITodasAsNfsesSkil todasAsNfsesSkil,
            ITodasAsNfeObtaVan todasAsNfeObtaVan,
            ITodasAsNfseObtaVan todasAsNfseObtaVan)
        {
            _servicoDeDanfeXml = servicoDeDanfeXml;
            _todasAsInvoiceProcesso = todasAsInvoiceProcesso;
            _todosOsTaxOneDocumento = todosOsTaxOneDocumento;
            _todasAsNfesSkil = todasAsNfesSkil;
            _todasAsNfsesSkil = todasAsNfsesSkil;
            _todasAsNfeObtaVan = todasAsNfeObtaVan;
            _todasAsNfseObtaVan = todasAsNfseObtaVan;
        }

        public DadosFiscaisDocumento? ObterDadosFiscais(EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela)
        {
            // Manual accounting entries and standalone boletos are rejected before any model check
            // or repository query.
            if (new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            }
            .Contains(documentoOuParcela.TipoDeDocumentoEnum))
                return null;

            // The model is upper-cased before comparison, so "abc" is matched as "ABC", and a null
            // model is compared as an empty string. A model found in both lists gives ehNfe true,
            // so it follows the NFe path downstream.
            var ehNfe = _servicoDeDanfeXml.ModelosNfe.Contains(documentoOuParcela.ModeloDaNota?.ToUpper() ?? "");
            var ehNfse = _servicoDeDanfeXml.ModelosNfse.Contains(documentoOuParcela.ModeloDaNota?.ToUpper() ?? "");
            if (!ehNfe && !ehNfse)
                return null;

            // The document type goes on as its integer value, the form the repositories take.
            return ObterDadosFiscaisPorDocumento(empresaLocal, documentoOuParcela.TipoDeDocumentoEnum.To<int>(), documentoOuParcela.DocumentoId, ehNfe);
        }

        public DadosFiscaisDocumento? ObterDadosFiscaisPorDocumento(EmpresaLocal empresaLocal, int tipoDocumento, int documentoId, bool ehNfe)
        {
            // With no source enabled, null is returned and no repository is queried.
            if (!empresaLocal.UsaTaxNfe && !empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro)
                return null;

            // Third-party lookup wins even when UsaTaxNfe or UsaTaxNfse is also set, so the tax
            // repositories are then never consulted.
            if (empresaLocal.UsarNfeTerceiro)
                return ObterDadosFiscaisTerceiro(empresaLocal, tipoDocumento, documentoId, ehNfe);

            // A note kind whose flag is off falls through to null. For example, ehNfe true with
            // UsaTaxNfe false and UsaTaxNfse true returns null.
            if (ehNfe && empresaLocal.UsaTaxNfe)
            {
                var nfeInvoice = _todasAsInvoiceProcesso.ObterPor(empresaLocal, tipoDocumento, documentoId);

                return MontarDadosFiscaisDaNfeTaxOne(nfeInvoice);
            }

            if (!ehNfe && empresaLocal.UsaTaxNfse)
            {
                var nfseTaxOne = _todosOsTaxOneDocumento.ObterPor(empresaLocal, tipoDocumento, documentoId);

                return MontarDadosFiscaisDaNfseTaxOne(nfseTaxOne);
            }

            return null;
        }

        /// <summary>
        /// The batch path skips the document-type exclusion and the model check. It classifies
        /// installments only by NumeroNfse. Keys pair the type as a string with DocumentoId. The
        /// string comes from the repository record (TipoDocumento.ToString() or DocumentoTipo), so
        /// callers must look up with the same string form.
        /// </summary>
        public Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento> ObterDadosFiscaisPorDocumentos(
            EmpresaLocal empresaLocal,
            List<BoletoDeCobrancaParcela> parcelas)
        {
            var resultado = new Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento>();

            if (!empresaLocal.UsaTaxNfe && !empresaLocal.UsaTaxNfse && !empresaLocal.UsarNfeTerceiro)
                return resultado;

            // Each installment goes into exactly one list: an empty NumeroNfse puts it in the NFe
            // list, any value puts it in the NFSe list. Installments of the same document produce
            // repeated ids, but the dictionary keeps one entry per key.
            var idsNfe = ObterIdsDosDocumentos(parcelas, false);
            var idsNfse = ObterIdsDosDocumentos(parcelas, true);

            if (empresaLocal.UsarNfeTerceiro)
                return ObterDadosFiscaisTerceiroPorDocumentos(empresaLocal, idsNfe, idsNfse);

            // The Any() guards skip the repository call when a list is empty.
            if (empresaLocal.UsaTaxNfe && idsNfe.Any())
            {
                foreach (var nfeInvoice in _todasAsInvoiceProcesso.ObterPorAutorizacao(empresaLocal, idsNfe))
                    AdicionarSeValido(resultado, nfeInvoice.TipoDocumento.ToString(), nfeInvoice.DocumentoId, MontarDadosFiscaisDaNfeTaxOne(nfeInvoice));
            }

            if (empresaLocal.UsaTaxNfse && idsNfse.Any())
            {
                foreach (var nfseTaxOne in _todosOsTaxOneDocumento.ObterPorAutorizacao(empresaLocal, idsNfse))
                    AdicionarSeValido(resultado, nfseTaxOne.TipoDocumento.ToString(), nfseTaxOne.DocumentoId, MontarDadosFiscaisDaNfseTaxOne(nfseTaxOne));
            }

            return resultado;
        }

        /// <summary>
        /// Each software supports only some document kinds. ObtaVanNFe returns no NFSe data, and an
        /// unknown software yields an empty dictionary.
        /// </summary>
        private Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento> ObterDadosFiscaisTerceiroPorDocumentos(
            EmpresaLocal empresaLocal,
            List<IdDoDocumento> idsNfe,
            List<IdDoDocumento> idsNfse)
        {
            var resultado = new Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento>();

            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                // NFe and NFSe records come from separate repositories here. An NFSe with the same
                // key as an NFe replaces it in the dictionary.
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    if (idsNfe.Any())
                    {
                        foreach (var nfe in _todasAsNfesSkil.ObterPor(empresaLocal, idsNfe))
                            AdicionarSeValido(resultado, nfe.DocumentoTipo, nfe.DocumentoId,
                                MontarDadosFiscais(nfe.Chave, nfe.DataEmissao, nfe.ValorNota, nfe.Numero));
                    }
                    if (idsNfse.Any())
                    {
                        foreach (var nfse in _todasAsNfsesSkil.ObterPor(empresaLocal, idsNfse))
                            AdicionarSeValido(resultado, nfse.DocumentoTipo, nfse.DocumentoId,
                                MontarDadosFiscais(nfse.Chave, nfse.DataEmissao, nfse.ValorNota, nfse.Numero));
                    }
                    return resultado;

                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                    if (idsNfe.Any())
                    {
                        foreach (var nfeObtaVan in _todasAsNfeObtaVan.ObterPor(empresaLocal, idsNfe))
                            AdicionarSeValido(resultado, nfeObtaVan.DocumentoTipo, nfeObtaVan.DocumentoId,
                                MontarDadosFiscais(nfeObtaVan.Chave, nfeObtaVan.DataEmissao, nfeObtaVan.ValorNota, nfeObtaVan.Numero));
                    }
                    return resultado;

                // The NFe lookup uses the same repository as the SoftwareTerceiroObtaVanNFe case;
                // only the NFSe lookup is added.
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    if (idsNfe.Any())
                    {
                        foreach (var nfeObtaVan in _todasAsNfeObtaVan.ObterPor(empresaLocal, idsNfe))
                            AdicionarSeValido(resultado, nfeObtaVan.DocumentoTipo, nfeObtaVan.DocumentoId,
                                MontarDadosFiscais(nfeObtaVan.Chave, nfeObtaVan.DataEmissao, nfeObtaVan.ValorNota, nfeObtaVan.Numero));
                    }
                    if (idsNfse.Any())
                    {
                        foreach (var nfse in _todasAsNfseObtaVan.ObterPor(empresaLocal, idsNfse))
                            AdicionarSeValido(resultado, nfse.DocumentoTipo, nfse.DocumentoId,
                                MontarDadosFiscais(nfse.Chave, nfse.DataEmissao, nfse.ValorNota, nfse.Numero));
                    }
                    return resultado;

                default:
                    return resultado;
            }
        }

        /// <summary>
        /// The test compares "has an NFSe number" with ehNfse. So false selects installments whose
        /// NumeroNfse is null or empty, and true selects the rest. The id's type is taken from
        /// TipoDoObjetoDoSap, not from a document-type enum.
        /// </summary>
        private static List<IdDoDocumento> ObterIdsDosDocumentos(List<BoletoDeCobrancaParcela> parcelas, bool ehNfse)
        {
            return parcelas
                .Where(parcela => !string.IsNullOrEmpty(parcela.NumeroNfse) == ehNfse)
                .Select(parcela => new IdDoDocumento
                {
                    TipoDoDocumento = parcela.TipoDoObjetoDoSap,
                    DocumentoId = parcela.DocumentoId
                })
                .ToList();
        }

        /// <summary>
        /// Null data is skipped. Assigning through the indexer rather than Add makes a repeated key
        /// overwrite the earlier entry instead of throwing.
        /// </summary>
        private static void AdicionarSeValido(
            Dictionary<(string TipoDocumento, int DocumentoId), DadosFiscaisDocumento> resultado,
            string tipoDocumento,
            int documentoId,
            DadosFiscaisDocumento? dadosFiscais)
        {
            if (dadosFiscais == null) return;
            resultado[(tipoDocumento, documentoId)] = dadosFiscais;
        }

        /// <summary>
        /// Single-document version of the third-party lookup. A missing record passes nulls through
        /// the ?. operators, and MontarDadosFiscais returns null for the null key. Series and
        /// status are never filled on this path.
        /// </summary>
        private DadosFiscaisDocumento? ObterDadosFiscaisTerceiro(EmpresaLocal empresaLocal, int tipoDocumento, int documentoId, bool ehNfe)
        {
            var idDoDocumento = new IdDoDocumento
            {
                DocumentoId = documentoId,
                TipoDoDocumento = tipoDocumento
            };

            switch (empresaLocal.SoftwareTerceiroNfeEnum)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    if (ehNfe)
                    {
                        var nfeTerceiro = _todasAsNfesSkil.ObterPor(empresaLocal, idDoDocumento);
                        return MontarDadosFiscais(nfeTerceiro?.Chave, nfeTerceiro?.DataEmissao, nfeTerceiro?.ValorNota, nfeTerceiro?.Numero);
                    }

                    var nfseTerceiro = _todasAsNfsesSkil.ObterPor(empresaLocal, idDoDocumento);
                    return MontarDadosFiscais(nfseTerceiro?.Chave, nfseTerceiro?.DataEmissao, nfseTerceiro?.ValorNota, nfseTerceiro?.Numero);

                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                    // This software has no NFSe source, so NFSe requests get null without a query.
                    if (!ehNfe) return null;

                    var nfeObtaVan = _todasAsNfeObtaVan.ObterPor(empresaLocal, idDoDocumento);
                    return MontarDadosFiscais(nfeObtaVan?.Chave, nfeObtaVan?.DataEmissao, nfeObtaVan?.ValorNota, nfeObtaVan?.Numero);

                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    if (ehNfe)
                    {
                        var nfeObtaVanNssTerceiro = _todasAsNfeObtaVan.ObterPor(empresaLocal, idDoDocumento);
                        return MontarDadosFiscais(nfeObtaVanNssTerceiro?.Chave, nfeObtaVanNssTerceiro?.DataEmissao, nfeObtaVanNssTerceiro?.ValorNota, nfeObtaVanNssTerceiro?.Numero);
                    }

                    var nfseObtaVanNssTerceiro = _todasAsNfseObtaVan.ObterPor(empresaLocal, idDoDocumento);
                    return MontarDadosFiscais(nfseObtaVanNssTerceiro?.Chave, nfseObtaVanNssTerceiro?.DataEmissao, nfseObtaVanNssTerceiro?.ValorNota, nfseObtaVanNssTerceiro?.Numero);

                // An unrecognised software value yields null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the tax NFe path fills both series and status. A null invoice gives null.
        /// </summary>
        private static DadosFiscaisDocumento? MontarDadosFiscaisDaNfeTaxOne(InvoiceProcesso? nfeInvoice)
        {
            if (nfeInvoice == null) return null;

            return MontarDadosFiscais(
                nfeInvoice.ChaveNfe,
                nfeInvoice.DataEmissao,
                nfeInvoice.ValorTotal,
                nfeInvoice.NumeroSerial,
                nfeInvoice.SerieNotaFiscal,
                ObterStatusDaNotaTaxOne(nfeInvoice.Status));
        }

        /// <summary>
        /// The NFSe record has no series, so status is passed by name and serie stays null.
        /// </summary>
        private static DadosFiscaisDocumento? MontarDadosFiscaisDaNfseTaxOne(TaxOneDocumento? nfseTaxOne)
        {
            if (nfseTaxOne == null) return null;

            return MontarDadosFiscais(
                nfseTaxOne.ChaveNfe,
                nfseTaxOne.DataDeEmissao,
                nfseTaxOne.ValorServico,
                nfseTaxOne.SerialNfSe,
                statusNota: ObterStatusDaNotaTaxOne(nfseTaxOne.StatusId));
        }

        /// <summary>
        /// Status id 4 maps to "01"; every other value, including 0, maps to "02".
        /// </summary>
        private static string ObterStatusDaNotaTaxOne(int statusId)
        {
            return statusId == 4 ? "01" : "02";
        }

        /// <summary>
        /// The key decides validity: null or empty returns null. A key of only spaces passes
        /// IsNullOrEmpty and is trimmed to an empty ChaveAcesso. A key " 123 " is stored as "123".
        /// A missing value becomes 0, while date, number, series and status may stay null.
        /// </summary>
        private static DadosFiscaisDocumento? MontarDadosFiscais(
            string? chave,
            DateTime? dataEmissao,
            decimal? valorNota,
            string? numero,
            string? serie = null,
            string? statusNota = null)
        {
            if (string.IsNullOrEmpty(chave))
                return null;

            return new DadosFiscaisDocumento
            {
                ChaveAcesso = chave.Trim(),
                DataEmissao = dataEmissao,
                ValorNota = valorNota ?? 0,
                Numero = numero,
                Serie = serie,
                StatusNota = statusNota
            };
        }
    }
}
