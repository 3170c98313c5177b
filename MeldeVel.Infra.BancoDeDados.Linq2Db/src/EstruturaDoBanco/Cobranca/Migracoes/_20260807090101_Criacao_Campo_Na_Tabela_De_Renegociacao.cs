/*
 * Adds the nullable boolean column AplicarDiaFixo to the collection Renegociacao table, named
 * after the Renegociacao property, and deletes it in Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260807090101, "Criação campo [AplicarDiaFixo] na tabela de [Renegociacao]")]
public class _20260807090101_Criacao_Campo_Na_Tabela_De_Renegociacao : Migration
{
    public override void Up()
    {
        // Alter.Table().AddColumn() adds a column just as Create.Column().OnTable() does in the
        // CompanyLocal token migration.
        this.Alter
            .Table(_nomeDaTabela)
            .AddColumn(nameof(Renegociacao.AplicarDiaFixo))
            .AsBoolean()
            .Nullable();
    }

    public override void Down()
    {
        this.Delete
            .Column(nameof(Renegociacao.AplicarDiaFixo))
            .FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// Evaluated at construction, so Up and Down both see the same prefixed name.
    /// </summary>
    public readonly string _nomeDaTabela = PrefixoDaCobranca("Renegociacao");
}
