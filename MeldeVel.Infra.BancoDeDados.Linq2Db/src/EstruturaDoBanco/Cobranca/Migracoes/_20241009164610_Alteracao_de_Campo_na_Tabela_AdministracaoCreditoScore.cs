/*
 * Widens the Observacoes column of the AdministracaoCreditoScore table to a nullable string of up
 * to 4000 characters.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241009164610, "Alteração do tamanho do Campo [Observacoes] na Tabela IV_IB_AdministracaoCreditoScore")]
public class _20241009164610_Alteracao_de_Campo_na_Tabela_AdministracaoCreditoScore : FluentMigrator.Migration
{
    /// <summary>
    /// The name comes from PrefixoDeTabela, not from PrefixoDaCobranca as in the sibling
    /// migrations.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("AdministracaoCreditoScore");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
                .AlterColumn("Observacoes")
                .AsString(4000)
                .Nullable();
    }
    /// <summary>
    /// Down is empty, so a rollback leaves the column at its widened size.
    /// </summary>
    public override void Down()
    {
        
    }
}
