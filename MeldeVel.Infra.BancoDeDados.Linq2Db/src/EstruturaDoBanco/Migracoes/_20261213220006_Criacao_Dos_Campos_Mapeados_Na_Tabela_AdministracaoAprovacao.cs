using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to AdministracaoAprovacao the columns that its entity (payment approval administration)
/// maps and that no earlier migration adds, each only where it is missing, so that a fresh database
/// gets them and an existing one keeps its own.
/// </summary>
[Migration(20261213220006, "Criação dos campos mapeados na tabela [AdministracaoAprovacao]")]
public class _20261213220006_Criacao_Dos_Campos_Mapeados_Na_Tabela_AdministracaoAprovacao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacao");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Descricao")?.AsString(254).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
