/*
 * Redefines the Pagamento table's NumeroDaNota column as a nullable string of up to 255
 * characters. Down leaves it unchanged.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240814090610, "Alteração aumentando o tamanho da coluna [NumeroDaNota] na tabela [IV_IB_Pagamento]")]
public class _20240814090610_Alteracao_tabela_Pagamento_coluna_de_numeroDaNota_ : Migration
{
    private readonly string _nomeDaTabelaDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        // A later migration widens this same column to 511, so once both have run it holds 511
        // characters.
        Alter.Table(_nomeDaTabelaDePagamento)
            .AlterColumn("NumeroDaNota")
            .AsString(255)
            .Nullable();

    }

    public override void Down()
    {
        
    }
}
