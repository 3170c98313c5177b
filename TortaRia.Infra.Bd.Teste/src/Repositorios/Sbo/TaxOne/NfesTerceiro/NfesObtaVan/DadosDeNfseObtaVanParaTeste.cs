/*
 * Builds the NFS-e reference row and the matching expected NfseTerceiro for repository tests, the
 * NFS-e counterpart of the NF-e test data. Row columns and object properties take number, key,
 * RPS, link and protocol from the same private helpers keyed by documentoId, so the two agree for
 * the same id. The CNPJ is not in the row, so the caller supplies the expected value, and date,
 * number and total come from DadosDeDocumentoDeVendaParaTeste.
 */
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesObtaVan
{
    public static class DadosDeNfseObtaVanParaTeste
    {
        /// <summary>
        /// Internal so tests in this assembly can clear and fill the table by name.
        /// </summary>
        internal const string TabelaDeNfse = "@LGONFSREF";
        internal const int StatusAutorizada = 2;
        internal const int StatusNaoAutorizada = 1;
        private const int ModeloDaNfse = 99;
        private const string CodigoDeRetornoAutorizado = "100";
        /// <summary>
        /// Written only to U_DtaProt; the expected object has no property set from it.
        /// </summary>
        private static readonly System.DateTime DataDoProtocolo = new(2026, 9, 1, 9, 30, 0);

        /// <summary>
        /// Example for id 101: Code "NFSE101", U_SerialNFSe "00000101", U_SerialRPS "RPS101",
        /// U_Protocolo "PROT101", U_Model 99 and U_CodRet "100".
        /// </summary>
        public static Dictionary<string, object> ObterColunasDaNfse(
            int documentoId,
            int status = StatusAutorizada,
            int tipoDoDocumento = 13
        )
        {
            return new Dictionary<string, object>
            {
                ["Code"] = $"NFSE{documentoId}",
                ["U_DocEntry"] = documentoId,
                ["U_ObjType"] = tipoDoDocumento.ToString(),
                ["U_SerialNFSe"] = ObterNumeroDaNfse(documentoId),
                ["U_Chave"] = ObterChave(documentoId),
                ["U_SerialRPS"] = ObterNumeroDoRps(documentoId),
                ["U_LinkNFS"] = ObterLink(documentoId),
                ["U_CodRet"] = CodigoDeRetornoAutorizado,
                ["U_CodStat"] = status,
                ["U_Model"] = ModeloDaNfse,
                ["U_Protocolo"] = ObterProtocolo(documentoId),
                ["U_DtaProt"] = DataDoProtocolo
            };
        }

        /// <summary>
        /// Modelo and CodRetorno repeat the row constants 99 and "100", so the object matches the
        /// row only when both come from this class.
        /// </summary>
        public static NfseTerceiro ObterNfseEsperada(
            int documentoId,
            string empresaCnpj,
            int status = StatusAutorizada,
            int tipoDoDocumento = 13
        )
        {
            return new NfseTerceiro
            {
                DocumentoId = documentoId,
                DocumentoTipo = tipoDoDocumento.ToString(),
                Chave = ObterChave(documentoId),
                DataEmissao = DadosDeDocumentoDeVendaParaTeste.DataDoDocumento,
                Numero = DadosDeDocumentoDeVendaParaTeste.ObterSerialDoDocumento(documentoId).ToString(),
                ValorNota = DadosDeDocumentoDeVendaParaTeste.ObterValorTotalDoDocumento(documentoId),
                StatusNota = status.ToString(),
                Protocolo = ObterProtocolo(documentoId),
                NumeroRps = ObterNumeroDoRps(documentoId),
                LinkNfse = ObterLink(documentoId),
                Modelo = ModeloDaNfse,
                CodRetorno = CodigoDeRetornoAutorizado,
                EmpresaCnpj = empresaCnpj,
                NumeroNfse = ObterNumeroDaNfse(documentoId)
            };
        }

        /// <summary>
        /// Pads to at least eight digits: 101 gives "00000101", while a nine-digit id is kept
        /// whole.
        /// </summary>
        private static string ObterNumeroDaNfse(int documentoId) => $"{documentoId:D8}";

        private static string ObterChave(int documentoId) => $"NFSE-CHAVE-{documentoId}";

        private static string ObterNumeroDoRps(int documentoId) => $"RPS{documentoId}";

        /// <summary>
        /// The link embeds the id, so each document gets a distinct URL.
        /// </summary>
        private static string ObterLink(int documentoId) => $"https://nfse.prefeitura.gov.br/nota/{documentoId}";

        private static string ObterProtocolo(int documentoId) => $"PROT{documentoId}";
    }
}
