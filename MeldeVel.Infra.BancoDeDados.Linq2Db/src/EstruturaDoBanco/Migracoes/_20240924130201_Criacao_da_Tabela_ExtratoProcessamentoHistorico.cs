/*
 * Creates a history table keyed by an identity Codigo column. It holds an ExtratoId, an optional
 * JSON payload, a timestamp and the user of the process, and rollback drops the table together
 * with its rows.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20240924130201, "Criação da tabela de [Extrato Processamento Historico]")]
    public class _20240924130201_Criacao_da_Tabela_ExtratoProcessamentoHistorico : Migration
    {
        /// <summary>
        /// The name comes from PrefixoDaCobranca, not from the PrefixoDeTabela helper that the
        /// other migrations here use.
        /// </summary>
        private readonly string _nomeTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ExtratoProcessamentoHistorico");
        public override void Down()
        {
            Delete.Table(_nomeTabela);
        }

        public override void Up()
        {
             ITiposDeConexaoComBancoDeDados tiposDeConexaoComBanco = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();
             // The database kind is read when Up runs. When EhHana is true the JSON goes into a
             // BLOB, and otherwise into nvarchar(MAX), and AsCustom passes the chosen type text
             // through verbatim.
             string tipoComandoJsonRetorno = tiposDeConexaoComBanco.EhHana ? "BLOB" : "nvarchar(MAX)";

            Create
                .Table(_nomeTabela)
                    .WithColumn("Codigo").AsInt64().PrimaryKey($"PK_{_nomeTabela}_Id").Identity().NotNullable()
                    .WithColumn("ExtratoId").AsInt64().NotNullable()
                    .WithColumn("JsonRetorno").AsCustom(tipoComandoJsonRetorno).Nullable()
                    .WithColumn("DataHora").AsDateTime().NotNullable()
                    .WithColumn("UsuarioProcesso").AsString(50).NotNullable();
        }
    }
}
