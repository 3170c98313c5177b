/*
 * Drops the table that PrefixoDeTabela names from the occurrence base name the earlier rename
 * introduced.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230628164001, "Exclusão da Tabela [IV_IB_AdministracaoCreditoScoreOcorrencia]")]
public class _20230628164001_Exclusao_Da_Tabela_De_AdministracaoCreditoScoreOcorrencia : Migration
{
    /// <summary>
    /// Being internal static, the name is computed once and visible to other code in the assembly.
    /// </summary>
    internal static readonly string TabelaPagamento = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoCreditoScoreOcorrencia");

    public override void Up()
    {
        Delete.Table(TabelaPagamento);
    }

    public override void Down()
    {
    }
}
