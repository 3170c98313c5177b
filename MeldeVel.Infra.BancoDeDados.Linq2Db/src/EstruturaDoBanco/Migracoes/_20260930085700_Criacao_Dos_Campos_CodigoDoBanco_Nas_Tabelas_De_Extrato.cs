/*
 * Adds five bank code columns, each nullable text of up to 10 characters, to four statement
 * tables. The table and column pairs come from one array that both Up and Down walk. Its version,
 * 20260930085700, is one below 20260930085701, so it runs first when both are pending.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds the bank code columns that 20260930085701 updates to the statement tables, where they are
/// missing: no migration creates them.
/// </summary>
[Migration(20260930085700, "Criação dos campos [CodigoDoBanco] nas tabelas de extrato")]
public class _20260930085700_Criacao_Dos_Campos_CodigoDoBanco_Nas_Tabelas_De_Extrato : Migration
{
    /// <summary>
    /// ExtratoProcessamentoLinha appears twice, once for each column it receives.
    /// </summary>
    private readonly (string Tabela, string Campo)[] _campos =
    {
        (ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao"), "CodigoDoBanco"),
        (ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoContas"), "CodigoDoBanco"),
        (ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento"), "CodigoDoBanco"),
        (ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha"), "CodigoDoBanco"),
        (ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha"), "CodigoDoBancoContaDeDebito")
    };

    public override void Up()
    {
        foreach (var (tabela, campo) in _campos)
            this.CriarCampoSeNaoExiste(tabela, campo)?.AsString(10).Nullable();
    }

    public override void Down()
    {
        foreach (var (tabela, campo) in _campos)
            if (Schema.Table(tabela).Column(campo).Exists())
                Delete.Column(campo).FromTable(tabela);
    }
}
