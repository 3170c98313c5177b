/*
 * Builds the formatted-search repository over a simulated company and a connection that reaches no
 * server. CriarAmbiente makes the company hand out the formatted-search, user-query and
 * query-category objects, and makes the transaction control return a new linq2db DataConnection
 * over ConexaoDeConsulta each time one is asked for. That connection creates ComandoDeConsulta
 * commands: scalar and reader queries answer with consulta applied to the command text, and
 * non-queries return 0. Tests thus decide each lookup's answer from the SQL the repository
 * produces.
 */
using System.Data;
using System.Data.Common;
using LinqToDB;
using LinqToDB.DataProvider.SqlServer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using Microsoft.Data.SqlClient;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ConsultasFormatada;

public partial class TesteTodasAsConsultaFormatadaDoSap
{
    /// <summary>
    /// The repository over a simulated company that hands out the category, query and formatted
    /// search objects; every lookup the repository sends to the company database is answered by
    /// consulta with the SQL text it was given, as a one-row, one-column result.
    /// </summary>
    private static Ambiente CriarAmbiente(Func<string, int> consulta)
    {
        // The five mocks start with no setups; the lines below wire them together.
        var ambiente = new Ambiente
        {
            ControleDeTransacao = new Mock<IControleDeTransacao>(),
            Company = new Mock<ICompany>(),
            FormattedSearches = new Mock<FormattedSearches>(),
            UserQueries = new Mock<UserQueries>(),
            QueryCategories = new Mock<QueryCategories>()
        };
        // SetupAllProperties makes the formatted-search mock keep property values, so a test can
        // read back what the repository assigned.
        ambiente.FormattedSearches.SetupAllProperties();
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oFormattedSearches)).Returns(ambiente.FormattedSearches.Object);
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oUserQueries)).Returns(ambiente.UserQueries.Object);
        ambiente.Company.Setup(x => x.GetBusinessObject(BoObjectTypes.oQueryCategories)).Returns(ambiente.QueryCategories.Object);

        // The SQL Server 2012 dialect decides the SQL text that consulta receives, so tests match
        // against text in that dialect.
        var provedor = SqlServerTools.GetDataProvider(SqlServerVersion.v2012, SqlServerProvider.MicrosoftDataSqlClient);
        ambiente.ControleDeTransacao.Setup(x => x.Crie()).Returns(ambiente.ControleDeTransacao.Object);
        ambiente.ControleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(ambiente.Company.Object);
        // The lambda builds a new DataConnection on every call, so disposing one leaves later
        // calls working; the second constructor argument is passed as null.
        ambiente.ControleDeTransacao
            .Setup(x => x.DataConnection<DataConnection>(It.IsAny<string>()))
            .Returns(() => new DataConnection(new DataOptions().UseConnection(provedor, new ConexaoDeConsulta(consulta)), null!));

        // CompanyDb is the database name the repository sees for the simulated company.
        ambiente.Servico = new TodasAsConsultaFormatadaDoSap(ambiente.ControleDeTransacao.Object,
            Mock.Of<IEmpresaDoSapConectada>(x => x.CompanyDb == "SBO_CONSULTA_FORMATADA"), Mock.Of<IUsuarioConectado>(),
            new MapeamentoCache());
        return ambiente;
    }

    /// <summary>
    /// A connection to no server: each command it creates answers with consulta of its SQL text.
    /// </summary>
    private sealed class ConexaoDeConsulta(Func<string, int> consulta) : DbConnection
    {
        /// <summary>
        /// Tracked so State reflects Open and Close for linq2db's checks.
        /// </summary>
        private ConnectionState _estado = ConnectionState.Closed;

        public override string ConnectionString { get; set; } = "";
        public override string Database => "";
        public override string DataSource => "";
        public override string ServerVersion => "11.0";
        public override ConnectionState State => _estado;
        public override void Open() => _estado = ConnectionState.Open;
        public override void Close() => _estado = ConnectionState.Closed;
        public override void ChangeDatabase(string databaseName) { }
        /// <summary>
        /// Beginning a transaction on this connection always throws.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
        /// <summary>
        /// Each command points back to this connection and shares the same consulta.
        /// </summary>
        protected override DbCommand CreateDbCommand() => new ComandoDeConsulta(consulta) { Connection = this };
    }

    private sealed class ComandoDeConsulta(Func<string, int> consulta) : DbCommand
    {
        /// <summary>
        /// SqlCommand is used only for its parameter collection, which takes the SqlParameter
        /// objects CreateDbParameter makes.
        /// </summary>
        private readonly SqlCommand _parametros = new();

        /// <summary>
        /// AllowNull lets null be assigned while the getter stays typed non-null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.AllowNull]
        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection? DbConnection { get; set; }
        protected override DbTransaction? DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => _parametros.Parameters;
        protected override DbParameter CreateDbParameter() => new SqlParameter();
        public override void Cancel() { }
        public override void Prepare() { }
        /// <summary>
        /// Non-queries never call consulta and report 0 rows.
        /// </summary>
        public override int ExecuteNonQuery() => 0;
        /// <summary>
        /// The int from consulta is returned boxed as the scalar.
        /// </summary>
        public override object ExecuteScalar() => consulta(CommandText);

        /// <summary>
        /// Answers with one int column named Valor and one row: if consulta returns 5 for the text,
        /// the reader yields one row holding 5.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var resultado = new DataTable();
            resultado.Columns.Add("Valor", typeof(int));
            resultado.Rows.Add(consulta(CommandText));
            return resultado.CreateDataReader();
        }
    }
}
