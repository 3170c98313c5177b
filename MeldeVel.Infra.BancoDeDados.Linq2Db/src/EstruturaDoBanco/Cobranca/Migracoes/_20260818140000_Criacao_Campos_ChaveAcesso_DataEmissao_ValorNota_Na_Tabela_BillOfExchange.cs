/*
 * Adds three nullable columns to the collection BillOfExchange table in one Alter chain:
 * ChaveAcesso, DataEmissao and ValorNota. Down removes them one at a time. The names come from
 * nameof on the BillOfExchange entity, so they match its property names at build time.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260818140000, "Criação campos [ChaveAcesso], [DataEmissao] e [ValorNota] na tabela [BillOfExchange]")]
public class _20260818140000_Criacao_Campos_ChaveAcesso_DataEmissao_ValorNota_Na_Tabela_BillOfExchange : Migration
{
    public override void Up()
    {
        Alter
            .Table(_nomeDaTabela)
            .AddColumn(nameof(BillOfExchange.ChaveAcesso))
            .AsString(44)
            .Nullable()
            .AddColumn(nameof(BillOfExchange.DataEmissao))
            .AsDateTime()
            .Nullable()
            .AddColumn(nameof(BillOfExchange.ValorNota))
            .AsDecimal(16, 2)
            .Nullable();
    }

    public override void Down()
    {
        Delete.Column(nameof(BillOfExchange.ChaveAcesso)).FromTable(_nomeDaTabela);
        Delete.Column(nameof(BillOfExchange.DataEmissao)).FromTable(_nomeDaTabela);
        Delete.Column(nameof(BillOfExchange.ValorNota)).FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("BillOfExchange");
}
