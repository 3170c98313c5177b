/*
 * Builds the database rows and the expected domain object that NF-e repository tests use: column
 * dictionaries for the NF-e reference table, its XML table and its configuration table, plus a
 * matching NfeTerceiro. Rows and expected object take the key, protocol and XML texts from the
 * same private helpers keyed by documentoId, so they agree whenever the same id is passed to both.
 * Emission date, number and total of the expected object come from
 * DadosDeDocumentoDeVendaParaTeste, not from these rows. Two configuration rows are offered, one
 * bound to branch 1 and one with a null branch, and the expected PDF path defaults to the branch-1
 * path.
 */
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesObtaVan
{
    public static class DadosDeNfeObtaVanParaTeste
    {
        /// <summary>
        /// Table names are internal so tests in the same assembly can clear and fill these tables
        /// by name.
        /// </summary>
        internal const string TabelaDeNfe = "@LGNFEREF";
        internal const string TabelaDeXmlDaNfe = "@LGNFEXML";
        internal const string TabelaDeConfiguracaoDaNfe = "@LGNFECONF";
        /// <summary>
        /// Stored as an int in U_CodStat but as its text in the expected StatusNota, so the default
        /// 2 becomes "2" on the object.
        /// </summary>
        internal const int StatusAutorizada = 2;
        internal const int StatusNaoAutorizada = 1;
        /// <summary>
        /// Both PDF paths are internal because tests pass one of them as caminhoDoPdf to match the
        /// configuration row they inserted.
        /// </summary>
        internal const string CaminhoDoPdfDaFilialPrincipal = @"\\servidor\pdf\filial-principal";
        internal const string CaminhoDoPdfGeral = @"\\servidor\pdf\geral";
        private const string CaminhoDoDanfe = @"\\servidor\danfe";
        private const int ModeloDaNfe = 55;
        private const string CodigoDeRetornoAutorizado = "100";
        /// <summary>
        /// A fixed value keeps every generated row identical between runs.
        /// </summary>
        private static readonly System.DateTime DataDeGeracao = new(2026, 9, 1, 9, 0, 0);

        /// <summary>
        /// Example for id 101 with defaults: Code "NFE101", U_Recibo "REC101", U_CodStat 2,
        /// U_ObjType "13" (the type is stored as text), and U_CodRet always "100".
        /// </summary>
        public static Dictionary<string, object> ObterColunasDaNfe(
            int documentoId,
            int status = StatusAutorizada,
            int tipoDoDocumento = 13
        )
        {
            return new Dictionary<string, object>
            {
                ["Code"] = $"NFE{documentoId}",
                ["U_CodRet"] = CodigoDeRetornoAutorizado,
                ["U_CodStat"] = status,
                ["U_DocEntry"] = documentoId,
                ["U_ObjType"] = tipoDoDocumento.ToString(),
                ["U_Model"] = ModeloDaNfe,
                ["U_Chave"] = ObterChave(documentoId),
                ["U_DtaGeracao"] = DataDeGeracao,
                ["U_Recibo"] = $"REC{documentoId}",
                ["U_Protocolo"] = ObterProtocolo(documentoId)
            };
        }

        /// <summary>
        /// Code is "XML" plus the id, and the three XML columns hold the same texts that
        /// ObterNfeEsperada puts in XmlNfe, XmlRecibo and XmlCancelamento.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoXmlDaNfe(int documentoId, int tipoDoDocumento = 13)
        {
            return new Dictionary<string, object>
            {
                ["Code"] = $"XML{documentoId}",
                ["U_DocEntry"] = documentoId,
                ["U_ObjType"] = tipoDoDocumento.ToString(),
                ["U_XMLNFe"] = ObterXmlDaNfe(documentoId),
                ["U_XMLRecibo"] = ObterXmlDoRecibo(documentoId),
                ["U_XMLCancelamento"] = ObterXmlDoCancelamento(documentoId)
            };
        }

        /// <summary>
        /// Configuration row tied to branch 1 through U_BPLId, carrying
        /// CaminhoDoPdfDaFilialPrincipal.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDaConfiguracaoDaFilialPrincipal()
        {
            return new Dictionary<string, object>
            {
                ["Code"] = "CONF1",
                ["U_PathDANFE"] = CaminhoDoDanfe,
                ["U_PathPDF"] = CaminhoDoPdfDaFilialPrincipal,
                ["U_BPLId"] = 1
            };
        }

        /// <summary>
        /// DBNull.Value makes U_BPLId a database NULL, so this row belongs to no branch and carries
        /// CaminhoDoPdfGeral instead.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDaConfiguracaoGeral()
        {
            return new Dictionary<string, object>
            {
                ["Code"] = "CONF0",
                ["U_PathDANFE"] = CaminhoDoDanfe,
                ["U_PathPDF"] = CaminhoDoPdfGeral,
                ["U_BPLId"] = System.DBNull.Value
            };
        }

        /// <summary>
        /// A test that expects the general configuration must pass CaminhoDoPdfGeral, since
        /// caminhoDoPdf defaults to the branch-1 path; the status and type are turned into text the
        /// same way as in the row.
        /// </summary>
        public static NfeTerceiro ObterNfeEsperada(
            int documentoId,
            int status = StatusAutorizada,
            string caminhoDoPdf = CaminhoDoPdfDaFilialPrincipal,
            int tipoDoDocumento = 13
        )
        {
            return new NfeTerceiro
            {
                DocumentoId = documentoId,
                DocumentoTipo = tipoDoDocumento.ToString(),
                Chave = ObterChave(documentoId),
                DataEmissao = DadosDeDocumentoDeVendaParaTeste.DataDoDocumento,
                Numero = DadosDeDocumentoDeVendaParaTeste.ObterSerialDoDocumento(documentoId).ToString(),
                ValorNota = DadosDeDocumentoDeVendaParaTeste.ObterValorTotalDoDocumento(documentoId),
                StatusNota = status.ToString(),
                Protocolo = ObterProtocolo(documentoId),
                XmlNfe = ObterXmlDaNfe(documentoId),
                XmlRecibo = ObterXmlDoRecibo(documentoId),
                XmlCancelamento = ObterXmlDoCancelamento(documentoId),
                CaminhoPdf = caminhoDoPdf
            };
        }

        /// <summary>
        /// The id is zero-padded to six digits between fixed text, so 101 gives "...000101..."; ids
        /// above 999999 make the key longer rather than being cut.
        /// </summary>
        private static string ObterChave(int documentoId) =>
            $"5226091122233300018155001000{documentoId:D6}1000000000";

        /// <summary>
        /// Five-digit padding: 101 gives "152260000000101".
        /// </summary>
        private static string ObterProtocolo(int documentoId) => $"1522600000{documentoId:D5}";

        /// <summary>
        /// The XML helpers only wrap the id in a root element, enough for string equality checks.
        /// </summary>
        private static string ObterXmlDaNfe(int documentoId) =>
            $"<nfeProc><NFe>{documentoId}</NFe></nfeProc>";

        private static string ObterXmlDoRecibo(int documentoId) =>
            $"<retConsReciNFe>{documentoId}</retConsReciNFe>";

        private static string ObterXmlDoCancelamento(int documentoId) =>
            $"<procEventoNFe>{documentoId}</procEventoNFe>";
    }
}
