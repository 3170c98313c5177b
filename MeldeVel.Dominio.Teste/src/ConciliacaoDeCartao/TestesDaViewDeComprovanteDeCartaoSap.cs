using System.Text.RegularExpressions;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;
using Microsoft.Data.Sqlite;
using Xunit;

namespace MeldeVel.Dominio.Teste.ConciliacaoDeCartao;

/// <summary>
/// The SAP card receipt view as the last migration that recreates it (20261213220035) makes it, on
/// an in-memory database with the tables it reads: the payments' identification by sales summary
/// (--mult-conciliacao-automatica-cartao) asks it for the summary that the sale's recognition wrote
/// into the add-on's receipt table.
/// </summary>
public class TestesDaViewDeComprovanteDeCartaoSap
{
    [Fact]
    public void ComprovanteReconhecidoNaVendaTemOResumoDeVendaGravadoPeloAddon()
    {
        using var recurso = typeof(TodosOsComprovanteCartaoDoSapSemDi).Assembly
            .GetManifestResourceStream("_20261213220035_Recriacao_Da_View_ComprovanteDeCartaoSap_Hana.sql")!;
        var view = new StreamReader(recurso).ReadToEnd();
        string Colunas(string alias, params string[] outras) => string.Join(", ", Regex.Matches(view, alias + "\\.\"(\\w+)\"")
            .Select(m => m.Groups[1].Value).Concat(outras).Distinct().Select(c => $"\"{c}\""));
        using var conexao = new SqliteConnection("Data Source=:memory:");
        conexao.Open();
        var comando = conexao.CreateCommand();
        comando.CommandText = $"CREATE TABLE \"OCRH\" ({Colunas("T0")}); CREATE TABLE \"ORCT\" ({Colunas("T1")});"
                              + $" CREATE TABLE \"IV_IB_ComprovanteDeCartao\" ({Colunas("T2", "ComprovanteId", "NumeroDoResumoDeVenda", "Reconhecido")}); {view};"
                              + " INSERT INTO \"ORCT\" (\"DocEntry\", \"DocNum\", \"Canceled\") VALUES (501, 501, 'N');"
                              + " INSERT INTO \"OCRH\" (\"AbsId\", \"RctAbs\", \"RcptLineId\", \"VoucherNum\") VALUES (1, 501, 0, '123456');"
                              + " INSERT INTO \"IV_IB_ComprovanteDeCartao\" (\"ComprovanteId\", \"NumeroDoResumoDeVenda\", \"Reconhecido\") VALUES (1, '000000001', 1);"
                              + " SELECT \"NumeroDoResumoDeVenda\" || '/' || \"Reconhecido\" FROM \"IV_IB_View_ComprovanteDeCartaoSap\" WHERE \"Id\" = 1";

        Assert.Equal("000000001/1", comando.ExecuteScalar());
    }
}
