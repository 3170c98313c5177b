/*
 * Builds a SQL Server command that carries one decimal parameter and one Unicode text parameter,
 * and exposes the declaration texts that tests expect for those two parameters.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes
{
    public static class DadosDeComandoSqlParaTeste
    {
        private const string NomeDoParametroDecimal = "valorDoTitulo";
        private const string NomeDoParametroTexto = "codigoDoParceiro";

        private const string CodigoDoParceiro = "C00001";

        private const string ConsultaComParametros =
            "SELECT DocEntry FROM OINV WHERE DocTotal = @valorDoTitulo AND CardCode = @codigoDoParceiro";

        /// <summary>
        /// These texts are public so tests can compare against them. The decimal one states
        /// precision 19 and scale 6, which the decimal parameter built below never sets itself.
        /// </summary>
        public const string DeclaracaoDoParametroDecimal = "@valorDoTitulo Decimal (19,6)";
        public const string DeclaracaoDoParametroTexto = "@codigoDoParceiro NVarChar";

        private static readonly decimal ValorDoTitulo = 1500.50m;

        /// <summary>
        /// Returns a new command with no connection attached, and the caller is responsible for
        /// disposing it.
        /// </summary>
        public static IDbCommand ObterComandoComParametroDecimalETexto()
        {
            var comando = new SqlCommand(ConsultaComParametros);
            comando.Parameters.Add(new SqlParameter(NomeDoParametroDecimal, SqlDbType.Decimal) { Value = ValorDoTitulo });
            comando.Parameters.Add(new SqlParameter(NomeDoParametroTexto, SqlDbType.NVarChar) { Value = CodigoDoParceiro });
            return comando;
        }
    }
}
