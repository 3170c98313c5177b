/*
 * Adds eleven nullable API-setting columns to ConvenioAdministracaoDeCredito. HabilitaOnlineApi is
 * a flag. Seven are strings of up to 300 characters: the version, three authentication keys, the
 * token and two URLs. ValidadeTokenApi is a date-time, and TipoAmbienteApi and CertificadoApi are
 * integers. Up first resolves the database connection type, because only the boolean column's
 * definition takes anything from it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230615114601, "Inclusão dos Campos De API na Tabela ConvenioAdministracaoDeCredito")]
    public class _20230615114601_Inclusao_De_Campos_De_API_Na_Tabela_De_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            // This resolves through PadraoParaInjecaoDependeciaDb with this migration passed in.
            // Only its EhHana flag is used, for the flag column below.
            var tipoDeConexaoDeBanco = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // AsBool takes the resolved connection's EhHana flag, whereas every other column here
            // declares a fixed type.
            Alter.Table(_nomeDaTabela).
                AddColumn("HabilitaOnlineApi").
                AsBool(tipoDeConexaoDeBanco.EhHana).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("VersaoApi").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("ChaveAutenticacao1Api").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("ChaveAutenticacao2Api").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("ChaveAutenticacao3Api").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("TokenApi").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("UrlTokenApi").
                AsString(300).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("UrlProcessoApi").
                AsString(300).
                Nullable()
                ;

            // ValidadeTokenApi is a column separate from TokenApi, and nothing in the schema links
            // the two.
            Alter.Table(_nomeDaTabela).
                AddColumn("ValidadeTokenApi").
                AsDateTime().
                Nullable()
                ;

            // TipoAmbienteApi and CertificadoApi are declared as plain integers, with no default
            // or foreign key given here.
            Alter.Table(_nomeDaTabela).
                AddColumn("TipoAmbienteApi").
                AsInt32().
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("CertificadoApi").
                AsInt32().
                Nullable()
                ;
        }

        /// <summary>
        /// Rolling back past this version leaves all eleven columns in place.
        /// </summary>
        public override void Down()
        {
            /// Não implementado. Migration "somente para frente"
        }
    }
}
