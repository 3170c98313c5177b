/*
 * Reads every line of one journal entry from JDT1 as raw SQL run through the DI API company that
 * the transaction control opens for the connected SAP company and user. The query text is built
 * per database engine: HANA takes a schema-qualified name, while SQL Server gets an extra dot and
 * a with(nolock) hint. Each column is aliased to a LancamentoContabilLinha property, so SqlExecute
 * can fill the objects straight from the rows. The scope is completed only after the query
 * returns, and the lines are handed back in their Line_ID order.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil
{
    /// <summary>
    /// Journal-entry lines; the lines of one entry are read through the DI API's recordset in the
    /// connected company, like the entry header.
    /// </summary>
    public class TodosOsLancamentoContabilLinhaDoSap : RepositorioDeLinhasDoLancamentoContabil
    {
        /// <summary>
        /// Always emitted quoted after the database prefix in the FROM clause.
        /// </summary>
        private const string NomeDaTabela = "JDT1";

        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;

        public TodosOsLancamentoContabilLinhaDoSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
            IUsuarioConectado usuarioConectado, ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
            ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, todasAsTemplateDeString, mapeamentoCache)
        {
            _controleDeTransacao = controleDeTransacao;
            _empresaDoSapConectada = empresaDoSapConectada;
            _usuarioConectado = usuarioConectado;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        }

        /// <summary>
        /// The connected SAP company's database, not the logged or local one, is what the base
        /// repository is told to use.
        /// </summary>
        protected override string BancoDeDadosDaEmpresa => _empresaDoSapConectada.CompanyDb;

        /// <summary>
        /// The local company is not read: the DI API answers for the company it is connected to.
        /// </summary>
        public List<LancamentoContabilLinha> ObterPor(int transacaoId, EmpresaLocal empresaLocal = null)
        {
            // The scope is disposed when the method leaves; if SqlExecute throws, Complete is
            // never reached.
            using var transacao = _controleDeTransacao.Crie();
            var company = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            // HANA names the table schema.table; SQL Server database..table with no schema, read
            // without locks.
            var tabela = "\"" + company.CompanyDB + "\"";
            // Example with company database X: HANA gives FROM "X"."JDT1" followed by a blank, SQL
            // Server gives FROM "X".."JDT1" with(nolock) followed by a blank. The double dot comes
            // from the dot added here plus the one in the query template.
            var semBloqueio = " ";
            if (!_tiposDeConexaoComBancoDeDados.IsHana())
            {
                tabela += ".";
                semBloqueio = " with(nolock) ";
            }

            // The rows map by alias name, so renaming a property requires the matching alias in
            // ObterQueryLinhas to change too.
            var linhas = company.SqlExecute<LancamentoContabilLinha>(ObterQueryLinhas(transacaoId, tabela, semBloqueio));
            transacao.Complete();
            return linhas;
        }

        /// <summary>
        /// Each column is named after the property it fills.
        /// </summary>
        private static string ObterQueryLinhas(int transacaoId, string bancoDeDados, string semBloqueio)
        {
            // transacaoId is an int written into the text as it is. The ORDER BY keeps the list in
            // the entry's line order, and an id with no lines gives an empty result.
            return "SELECT " +
                   "\"TransId\" as \"TransacaoId\", \"ObjType\" as \"TipoObjeto\", \"Line_ID\" as \"LinhaId\", " +
                   "\"TransType\" as \"TipoDocumento\", \"CreatedBy\" as \"DocumentoId\", \"Account\" as \"ContaContabil\", " +
                   "\"Debit\" as \"ValorDebito\", \"Credit\" as \"ValorCredito\", \"BalDueDeb\" as \"SaldoDebito\", " +
                   "\"BalDueCred\" as \"SaldoCredito\", \"TaxDate\" as \"DataLancamento\", \"DueDate\" as \"DataVencimento\", " +
                   "\"RefDate\" as \"DataReferencia\", \"BaseRef\" as \"Referencia\", \"LineMemo\" as \"Historico\", " +
                   "\"Project\" as \"Projeto\", \"BPLId\" as \"FilialId\", \"ProfitCode\" as \"CentroDeCusto\", " +
                   "\"OcrCode2\" as \"CentroDeCusto2\", \"OcrCode3\" as \"CentroDeCusto3\", \"OcrCode4\" as \"CentroDeCusto4\", " +
                   "\"OcrCode5\" as \"CentroDeCusto5\", \"ExtrMatch\" as \"ExtratoCodigo\", \"ShortName\" as \"ParceiroCodigo\", " +
                   "\"DebCred\" as \"Natureza\", \"ContraAct\" as \"ContaContrapartida\", \"SourceLine\" as \"LinhaOrigem\", " +
                   "\"Closed\" as \"Fechado\", \"LineType\" as \"TipoLinha\", \"Ref1\" as \"Referencia1\", \"Ref2\" as \"Referencia2\", " +
                   "\"Ref3Line\" as \"Referencia3\", \"U_InformacaoCobranca\" as \"InformacaoCobranca\", " +
                   "\"U_IB_TipoImposto\" as \"TipoImposto\"" +
                   $" FROM {bancoDeDados}.\"{NomeDaTabela}\"{semBloqueio}" +
                   $" WHERE \"TransId\" = {transacaoId} ORDER BY \"Line_ID\"";
        }
    }
}
