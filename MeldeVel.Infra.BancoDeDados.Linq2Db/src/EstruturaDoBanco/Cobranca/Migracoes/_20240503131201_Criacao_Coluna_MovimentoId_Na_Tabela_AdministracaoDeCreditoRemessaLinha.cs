/*
 * Adds a nullable decimal column SaldoDaParcela to the table named by PrefixoDaCobranca applied to
 * AdministracaoDeCreditoRemessaLinha, and Down drops that column again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240503131201, "Criação campo [SaldoDaParcela] na tabela de [AdministracaoDeCreditoRemessaLinha]")]
public class _20240503131201_Criacao_Coluna_MovimentoId_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    /// <summary>
    /// Computed once per instance, so Up and Down both work on the same prefixed table name.
    /// </summary>
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRemessaLinha".PrefixoDaCobranca();

    public override void Up() => Alter.Table(_nomeDaTabela)
        .AddColumn("SaldoDaParcela").AsDecimal().Nullable();

    public override void Down() => Delete.Column("SaldoDaParcela").FromTable(_nomeDaTabela);
}
