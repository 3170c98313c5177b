/*
 * Adds six nullable API authentication columns to the ExtratoConfiguracaoContas table as
 * FluentMigrator version 20240618104955: three key strings and a token string of up to 4000
 * characters, a token expiry date-time and an integer certificate column. Down drops exactly those
 * six.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240618104955, "Criação do campos [ChaveAutenticacao1Api.....] na Tabela ExtratoConfiguracaoContas")]
public class _20240618104955_Criacao_de_Campos_Tabela_ExtratoConfiguracaoContas : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("ExtratoConfiguracaoContas");

    public override void Up()
    {
        // Nullable, so rows that already exist need no value when the column is added.
        Create.Column("ChaveAutenticacao1Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ChaveAutenticacao2Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ChaveAutenticacao3Api").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("TokenApi").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("ValidadeTokenApi").OnTable(_nomeDaTabela).AsDateTime().Nullable();
        Create.Column("CertificadoApi").OnTable(_nomeDaTabela).AsInt32().Nullable();
    }

    public override void Down()
    {
        // Each column created in Up has a matching delete here; a column added to Up without one
        // would stay after rollback.
        Delete.Column("ChaveAutenticacao1Api").FromTable(_nomeDaTabela);
        Delete.Column("ChaveAutenticacao2Api").FromTable(_nomeDaTabela);
        Delete.Column("ChaveAutenticacao3Api").FromTable(_nomeDaTabela);
        Delete.Column("TokenApi").FromTable(_nomeDaTabela);
        Delete.Column("ValidadeTokenApi").FromTable(_nomeDaTabela);
        Delete.Column("CertificadoApi").FromTable(_nomeDaTabela);
    }
}
