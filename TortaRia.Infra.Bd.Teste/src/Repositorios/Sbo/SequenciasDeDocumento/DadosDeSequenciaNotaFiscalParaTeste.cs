/*
 * Builds in-memory rows for the document sequence and document model tables that repository tests
 * insert and query. Each row is a dictionary that maps a column name to a value. Every sequence
 * row goes through one private helper, so all of them carry the same four columns. The codes,
 * names, models and branches are exposed as internal constants so tests can find a row and compare
 * against it without repeating literals.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.SequenciasDeDocumento
{
    public static class DadosDeSequenciaNotaFiscalParaTeste
    {
        /// <summary>
        /// Table names are kept next to the row data for callers to use; nothing in this class
        /// reads them.
        /// </summary>
        internal const string TabelaSequenciaNotaFiscal = "NFN1";
        internal const string TabelaModeloDeDocumento = "ONFM";
        /// <summary>
        /// The sequence codes 1 to 5 are distinct and become the SeqCode of each row, so a test can
        /// pick out one row by its code.
        /// </summary>
        internal const int CodigoSequenciaCancelamento = 1;
        internal const int CodigoSequenciaNfeSerieUm = 2;
        internal const int CodigoSequenciaNfeSerieDois = 3;
        internal const int CodigoSequenciaServico = 4;
        internal const int CodigoSequenciaManual = 5;
        /// <summary>
        /// These values are written to the Model column. The manual sequence uses
        /// CodigoModeloManual instead, which equals the NfmCode of the only model row, so that
        /// sequence can be linked to that model.
        /// </summary>
        internal const string ModeloIdNfe = "39";
        internal const string ModeloIdServico = "46";
        internal const string CodigoModeloManual = "MAN";
        internal const string NomeSequenciaServico = "NFS-e";
        /// <summary>
        /// The helper uses these as dictionary keys, and tests use them to read the values back, so
        /// renaming one changes both sides.
        /// </summary>
        internal const string ColunaCodigoDaSequencia = "SeqCode";
        internal const string ColunaNomeDaSequencia = "SeqName";
        /// <summary>
        /// These are written to BPLId: sequences 1, 2 and 4 are on the principal branch, and 3 and
        /// 5 are on the secondary one.
        /// </summary>
        internal const int FilialPrincipal = 1;
        internal const int FilialSecundaria = 2;

        /// <summary>
        /// Each call builds a new list and new dictionaries, so a test that changes a row does not
        /// affect other tests. The five rows come in code order, 1 to 5.
        /// </summary>
        public static List<Dictionary<string, object>> ObterSequenciasNotaFiscalParaTeste()
        {
            return
            [
                ObterSequencia(CodigoSequenciaCancelamento, "Cancelamento", ModeloIdNfe, FilialPrincipal),
                ObterSequencia(CodigoSequenciaNfeSerieUm, "NF-e Serie 1", ModeloIdNfe, FilialPrincipal),
                ObterSequencia(CodigoSequenciaNfeSerieDois, "NF-e Serie 2", ModeloIdNfe, FilialSecundaria),
                ObterSequencia(CodigoSequenciaServico, NomeSequenciaServico, ModeloIdServico, FilialPrincipal),
                ObterSequencia(CodigoSequenciaManual, "Nota Manual", CodigoModeloManual, FilialSecundaria)
            ];
        }

        public static List<Dictionary<string, object>> ObterModelosDeDocumentoParaTeste()
        {
            return
            [
                new Dictionary<string, object>
                {
                    ["AbsEntry"] = 1,
                    ["NfmCode"] = CodigoModeloManual,
                    ["NfmName"] = "Modelo Manual",
                    ["NfmDescrip"] = "Nota fiscal modelo manual"
                }
            ];
        }

        /// <summary>
        /// Every sequence row gets exactly the columns SeqCode, SeqName, Model and BPLId.
        /// </summary>
        private static Dictionary<string, object> ObterSequencia(int codigo, string nome, string modeloId, int filialId)
        {
            return new Dictionary<string, object>
            {
                [ColunaCodigoDaSequencia] = codigo,
                [ColunaNomeDaSequencia] = nome,
                ["Model"] = modeloId,
                ["BPLId"] = filialId
            };
        }
    }
}
