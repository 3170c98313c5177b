using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the table that links a means of payment, transfer type and slip segment to a bank
/// payment form, where it is missing: no migration creates it, 20190429173950 reads it, and 20250210114201 and
/// 20251003121501 load their links into it after this one.
/// </summary>
[Migration(20190429173945, "Criação da tabela [VinculoDeFormaDePagamentoBancoComMeioDePagamento]")]
public class _20190429173945_Criacao_da_Tabela_VinculoDeFormaDePagamentoBancoComMeioDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VinculoDeFormaDePagamentoBancoComMeioDePagamento");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity()
            .WithColumn("MeioDePagamento").AsInt32().Nullable()
            .WithColumn("TipoDeTransferencia").AsInt32().Nullable()
            .WithColumn("SegmentoDoBoleto").AsInt32().Nullable()
            .WithColumn("FormaDePagamentoBanco").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
