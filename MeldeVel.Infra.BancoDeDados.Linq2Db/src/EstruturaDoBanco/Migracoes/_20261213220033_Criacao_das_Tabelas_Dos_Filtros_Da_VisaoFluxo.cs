using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the cash-flow view's filter tables on a fresh database (accounts to leave out, branches,
/// cash-flow items, projects, slip situations and statuses, document types, users), each a view id
/// and the one value its entity maps (no migration creates them).
/// </summary>
[Migration(20261213220033, "Criação das tabelas dos filtros da VisaoFluxo")]
public class _20261213220033_Criacao_das_Tabelas_Dos_Filtros_Da_VisaoFluxo : Migration
{
    private static readonly (string Tabela, string Coluna, bool Texto)[] _tabelas =
    {
        ("VisaoFluxoContasParaDesconsiderar", "ContaContabil", true),
        ("VisaoFluxoFilial", "FilialId", false),
        ("VisaoFluxoItemFluxo", "ItemFluxoId", false),
        ("VisaoFluxoProjeto", "Projeto", true),
        ("VisaoFluxoSituacaoBoleto", "SituacaoId", false),
        ("VisaoFluxoStatusBoleto", "StatusId", false),
        ("VisaoFluxoTipoDeDocumento", "TipoDocumento", false),
        ("VisaoFluxoUsuario", "Usuario", true)
    };

    public override void Up()
    {
        foreach (var (tabela, coluna, texto) in _tabelas)
        {
            var nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(tabela);
            if (Schema.Table(nomeDaTabela).Exists())
                continue;

            var valor = Create.Table(nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + nomeDaTabela + "_Id").Identity().NotNullable()
                .WithColumn("VisaoFluxoId").AsInt32().Nullable()
                .WithColumn(coluna);
            (texto ? valor.AsString(254) : valor.AsInt32()).Nullable();
        }
    }

    public override void Down()
    {
        foreach (var (tabela, _, _) in _tabelas)
        {
            var nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(tabela);
            if (Schema.Table(nomeDaTabela).Exists())
                Delete.Table(nomeDaTabela);
        }
    }
}
