/*
 * Widens Pagamento's NumeroDaNota column to a nullable 511-character string, up from the 255 set
 * by the preceding migration on that column. Down makes no change, so a rollback keeps 511.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240816085210, "Alteração para aumentar o tamanho da coluna [NumeroDaNota] no [IV_IB_Pagamento]")]
public class _20240816085210_Alteracao_aumentar_coluna_NumeroDaNota_Pagamento : Migration
{
    private readonly string _nomeDaTabelaDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        Alter.Table(_nomeDaTabelaDePagamento)
            .AlterColumn("NumeroDaNota")
            .AsString(511)
            .Nullable();
    }

    public override void Down()
    {
        
    }
}
