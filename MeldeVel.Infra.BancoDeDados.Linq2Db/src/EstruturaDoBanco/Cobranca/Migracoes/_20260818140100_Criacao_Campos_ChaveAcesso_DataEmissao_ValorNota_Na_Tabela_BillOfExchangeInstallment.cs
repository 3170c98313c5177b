/*
 * Adds the same three columns as the BillOfExchange migration to BillOfExchangeInstallment, with
 * the same types but literal U_-prefixed names. Its higher version number makes it run after that
 * migration. Down removes each column.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260818140100, "Criação campos [U_ChaveAcesso], [U_DataEmissao] e [U_ValorNota] na tabela [BillOfExchangeInstallment]")]
public class _20260818140100_Criacao_Campos_ChaveAcesso_DataEmissao_ValorNota_Na_Tabela_BillOfExchangeInstallment : Migration
{
    public override void Up()
    {
        // These names are string literals, so renaming an entity property does not change them.
        // Any mapping must use these exact U_ names.
        Alter
            .Table(_nomeDaTabela)
            .AddColumn("U_ChaveAcesso")
            .AsString(44)
            .Nullable()
            .AddColumn("U_DataEmissao")
            .AsDateTime()
            .Nullable()
            .AddColumn("U_ValorNota")
            .AsDecimal(16, 2)
            .Nullable();
    }

    public override void Down()
    {
        Delete.Column("U_ChaveAcesso").FromTable(_nomeDaTabela);
        Delete.Column("U_DataEmissao").FromTable(_nomeDaTabela);
        Delete.Column("U_ValorNota").FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("BillOfExchangeInstallment");
}
