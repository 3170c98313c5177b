using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to BoletoAvulso the our-number of the slip generated for it, which its entity maps and no
/// earlier migration adds, only where it is missing.
/// </summary>
[Migration(20261213220022, "Criação do campo [NossoNumero] na tabela [BoletoAvulso]")]
public class _20261213220022_Criacao_Do_Campo_NossoNumero_Na_Tabela_BoletoAvulso : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BoletoAvulso");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NossoNumero")?.AsString(100).Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
