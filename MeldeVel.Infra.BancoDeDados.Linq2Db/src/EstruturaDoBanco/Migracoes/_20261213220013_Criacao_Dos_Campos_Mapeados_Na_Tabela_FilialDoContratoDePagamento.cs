using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to FilialDoContratoDePagamento the columns that its entity (payment contract branch) maps
/// and that no earlier migration adds, each only where it is missing, so that a fresh database gets
/// them and an existing one keeps its own.
/// </summary>
[Migration(20261213220013, "Criação dos campos mapeados na tabela [FilialDoContratoDePagamento]")]
public class _20261213220013_Criacao_Dos_Campos_Mapeados_Na_Tabela_FilialDoContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FilialDoContratoDePagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaTransitoria")?.AsString(254).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
