/*
 * Adds two nullable DateTime columns, DataPeridoIncio and DataPeridoFinal, to a billing table in
 * one Alter chain, and drops them one by one on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241024122733, "Criação do campo [NomeDoConsultante] na tabela AdministracaoDeCreditoRemessa")]
public class _20241024122733_Criacao_de_Campo_na_Tabela_AdministracaoDeCreditoRemessa : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRemessa");

    public override void Up()
    {
        // Each AddColumn in the chain starts a new column definition, so the second AddColumn
        // opens DataPeridoFinal rather than changing the first.
        Alter.Table(_nomeDaTabela)
                .AddColumn("DataPeridoIncio")
                .AsDateTime()
                .Nullable()
                .AddColumn("DataPeridoFinal")
                .AsDateTime()
                .Nullable();
    }
    public override void Down()
    {
        Delete.Column("DataPeridoIncio")
            .FromTable(_nomeDaTabela);
        Delete.Column("DataPeridoFinal")
            .FromTable(_nomeDaTabela);
    }
}
