using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to ExtratoConfiguracaoCategoria the columns that its entity (bank-statement configuration
/// category) maps and that no earlier migration adds, each only where it is missing, so that a
/// fresh database gets them and an existing one keeps its own.
/// </summary>
[Migration(20261213220009, "Criação dos campos mapeados na tabela [ExtratoConfiguracaoCategoria]")]
public class _20261213220009_Criacao_Dos_Campos_Mapeados_Na_Tabela_ExtratoConfiguracaoCategoria : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoCategoria");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaTransitoria")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaTransitoriaDescricao")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoTransacao")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoGerarCreditoRegistroNaoIdentificado")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
