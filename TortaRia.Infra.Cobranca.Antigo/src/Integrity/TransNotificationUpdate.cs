using System.Text;
using TortaRia.Infra.Cobranca.Antigo;
using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.Integrity
{
    /// <summary>
    ///     Classe para atualização na procedure TransNotificationValidate no banco
    /// </summary>
    public class TransNotificationUpdate
    {
        /// <summary>
        ///     Trecho para Inicio e Fim de comentario de alteração na Procedure.
        /// </summary>
        private const string StartText = "--Start IntegrationBank";
        /// <summary>
        /// The marker pairs delimit the blocks that UpdateProc replaces, so changing the text would
        /// leave old blocks behind and add new ones.
        /// </summary>
        private const string EndText = "--End IntegrationBank";
        private const string TortaRiaStartText = "--Start TortaRia";
        private const string TortaRiaEndText = "--End TortaRia";
        /// <summary>
        ///     Banco de dados de integração
        /// </summary>
        private string _dbName;
        /// <summary>
        ///     Tabelas utilizadas na procedure 
        /// </summary>
        private string _settingTable;
        private string _billOfExchangeTable;
        private string _billOfExchangeInstallmentTable;
        private string _companyLocalTable;

        /// <summary>
        ///     Banco de Dados
        /// </summary>
        private readonly AlterProcedure _altProc = new AlterProcedure();

        /// <summary>
        ///     Procedure a ser Alterada
        /// </summary>
        private static readonly string ProcName = AlterProcedure.SpNames.TransNotification;
        /// <summary>
        ///     Nome da Store Procedure utilizada para o TransNotificationValidate
        /// </summary>
        private string _procedureName;

        private string _procedurePagamentoInternacional;

        /// <summary>
        ///     Verifica se o TransNotificationValidate esta com a modificação
        /// </summary>
        /// <returns>Verdadeiro se ja esta modificado</returns>
        public bool Exists(string pCompanyDb)
        {
            // Only the IntegrationBank block is checked; the TortaRia block is never tested on its
            // own.
            return _altProc.Exists(ProcName, pCompanyDb, StartText);
        }

        /// <summary>
        ///     Faz a alteração na Procedure TransNotificationValidate no Banco do SBO
        /// </summary>
        public void Update(string pCompanyDb)
        {
            var ehCloud = Connection.Instance.ConnectionParameter.IsHostedEnvironment;
            var ehHana = Connection.Instance.IsHana;
            // When hosted, the procedure runs in the company database; otherwise it runs in the
            // integration database picked by DbMeldeVel.
            _dbName = ehCloud ? pCompanyDb : new DbMeldeVel().DataBaseName;

            _settingTable = DataBaseConstants.ObterPrefixoDeTabelaCobranca("Setting");
            _billOfExchangeTable = DataBaseConstants.ObterPrefixoDeTabelaCobranca("BillOfExchange");
            _billOfExchangeInstallmentTable = DataBaseConstants.ObterPrefixoDeTabelaCobranca("BillOfExchangeInstallment");
            _companyLocalTable = DataBaseConstants.ObterPrefixoDeTabelaCobranca("CompanyLocal");

            // The procedure name gets the "IV_IB_" prefix only in a hosted environment, matching
            // where it was installed.
            _procedureName = DataBaseConstants.ObterPrefixoDaMigrationCobranca("TransNotificationValidateMeldeVel");
            // The block is built after the fields above are set, because the generated text reads
            // them.
            var conteudo = ehHana ? ObterProcedureHana(ehCloud) :  ObterProcedureSqlServer(ehCloud);

            if (ehHana)
            {
                // HANA needs companyDbMeldeVel declared in the procedure before the blocks that
                // assign and pass it are inserted.
                _altProc.AddVariablesToHanaProcedure(ProcName, pCompanyDb, $"companyDbMeldeVel nvarchar(128)");
            }

            _altProc.UpdateProc(ProcName, pCompanyDb, StartText, EndText, new StringBuilder(conteudo));

            #region TortaRia

            _procedurePagamentoInternacional = DataBaseConstants.PrefixoDeTabela("TransacaoValidacaoPagamentoTortaRia");

            var conteudoPagamento =
                ehHana ? ObterProcedurePagamentoHana(ehCloud) : ObterProcedurePagamentoSqlServer(ehCloud);

            if (ehHana)
            {
                // The TortaRia HANA block also passes companyDbMeldeVel, so the variable is
                // declared again here.
                _altProc.AddVariablesToHanaProcedure(ProcName, pCompanyDb, $"companyDbMeldeVel nvarchar(128)");
            }

            // This is a second block under its own markers, inserted after the IntegrationBank
            // block is updated.
            _altProc.UpdateProc(ProcName, pCompanyDb, TortaRiaStartText, TortaRiaEndText, new StringBuilder(conteudoPagamento));

            #endregion
        }

        private string ObterProcedureSqlServer(bool ehCloud)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("DECLARE @companyDbMeldeVel nvarchar(128)");
            stringBuilder.AppendLine("SET @companyDbMeldeVel =  (SELECT DB_NAME())");
            // Hosted calls the procedure in the current database and passes that database twice;
            // otherwise it calls across databases and passes the integration database name first
            // and the company database second.
            var procedure = ehCloud
                    ? $"EXEC [{_procedureName}] @companyDbMeldeVel, @companyDbMeldeVel, '{_settingTable}', '{_billOfExchangeTable}', '{_billOfExchangeInstallmentTable}', '{_companyLocalTable}', @object_type, @transaction_type, @list_of_cols_val_tab_del, @error OUTPUT, @error_message OUTPUT"
                    : $"EXEC [{_dbName}]..[{_procedureName}] '{_dbName}', @companyDbMeldeVel, '{_settingTable}', '{_billOfExchangeTable}', '{_billOfExchangeInstallmentTable}', '{_companyLocalTable}', @object_type, @transaction_type, @list_of_cols_val_tab_del, @error OUTPUT, @error_message OUTPUT";

            stringBuilder.AppendLine(procedure);

            return stringBuilder.ToString();
        }

        private string ObterProcedureHana(bool ehCloud)
        {
            var stringBuilder = new StringBuilder();

            // Stores the current schema in companyDbMeldeVel, the HANA counterpart of DB_NAME() on
            // SQL Server.
            stringBuilder.AppendLine("SELECT CURRENT_SCHEMA INTO companyDbMeldeVel FROM DUMMY;");
            var procedure = ehCloud
             ? $"Call \"{_procedureName}\"(companyDbMeldeVel, companyDbMeldeVel, '{_settingTable}', '{_billOfExchangeTable}', '{_billOfExchangeInstallmentTable}', '{_companyLocalTable}', object_type, transaction_type, list_of_cols_val_tab_del, error, error_message);"
             : $"Call \"{_dbName}\".\"{_procedureName}\"('{_dbName}', companyDbMeldeVel, '{_settingTable}', '{_billOfExchangeTable}', '{_billOfExchangeInstallmentTable}', '{_companyLocalTable}', object_type, transaction_type, list_of_cols_val_tab_del, error, error_message);";

            stringBuilder.AppendLine(procedure);

            return stringBuilder.ToString();
        }

        private string ObterProcedurePagamentoSqlServer(bool ehCloud)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("DECLARE @BancoDeDados nvarchar(128)");
            stringBuilder.AppendLine("SET @BancoDeDados =  (SELECT DB_NAME())");
            // ehCloud is not used; the payment procedure is always called in the current database.
            var procedure = $"EXEC [{_procedurePagamentoInternacional}] @BancoDeDados, @object_type, @transaction_type, @list_of_cols_val_tab_del, @error OUTPUT, @error_message OUTPUT";

            stringBuilder.AppendLine(procedure);

            return stringBuilder.ToString();
        }

        private string ObterProcedurePagamentoHana(bool ehCloud)
        {
            var stringBuilder = new StringBuilder();
            // Relies on companyDbMeldeVel having been set by the IntegrationBank block earlier in
            // the same procedure.
            var procedure = $"Call \"{_procedurePagamentoInternacional}\"(companyDbMeldeVel, object_type, transaction_type, list_of_cols_val_tab_del, error, error_message);";

            stringBuilder.AppendLine(procedure);

            return stringBuilder.ToString();
        }

        /// <summary>
        ///     Cria a modificação na Procedure TransNotificationValidate no Banco do SBO está inexistenta
        /// </summary>
        public void Create(string pCompanyDb)
        {
            // Does nothing when the IntegrationBank markers are already there, so running it again
            // does not duplicate the blocks.
            if (!Exists(pCompanyDb))
            {
                Update(pCompanyDb);
            }
        }
    }
}
