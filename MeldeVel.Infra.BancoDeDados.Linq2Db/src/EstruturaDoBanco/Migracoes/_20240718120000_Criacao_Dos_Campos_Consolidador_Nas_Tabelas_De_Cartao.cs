using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds the consolidator's name and number to the consolidator and card operator tables, where
/// missing: 20240718120001 renames a consolidator by its number in both tables, and no migration
/// creates these columns.
/// </summary>
[Migration(20240718120000, "Criação dos campos [Consolidador] e [ConsolidadorNumero] nas tabelas de cartão")]
public class _20240718120000_Criacao_Dos_Campos_Consolidador_Nas_Tabelas_De_Cartao : Migration
{
    private readonly string[] _tabelas =
    {
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao"),
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao")
    };

    public override void Up()
    {
        foreach (var tabela in _tabelas)
        {
            this.CriarCampoSeNaoExiste(tabela, "Consolidador")?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(tabela, "ConsolidadorNumero")?.AsString(10).Nullable();
        }
    }

    public override void Down()
    {
        foreach (var tabela in _tabelas)
        {
            if (Schema.Table(tabela).Column("Consolidador").Exists())
                Delete.Column("Consolidador").FromTable(tabela);
            if (Schema.Table(tabela).Column("ConsolidadorNumero").Exists())
                Delete.Column("ConsolidadorNumero").FromTable(tabela);
        }
    }
}
