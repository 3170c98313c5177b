/*
 * Adds the nullable boolean column HabilitaJurosGlobalNaRenegociacao to the Setting table and
 * removes it again in Down.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260622171401, "Criação do campo [HabilitaJurosGlobalNaRenegociacao] na Tabela [IV_IB_Setting]")]
public class _20260622171401_Criacao_do_Campo_Juros_Global_Da_Renegociacao_Na_Tabela_Parametros_Gerais : Migration
{
    public override void Up()
    {
        this.Create
            .Column(nameof(Setting.HabilitaJurosGlobalNaRenegociacao))
            .OnTable(_nomeDaTabela)
            .AsBoolean()
            .Nullable();
    }

    public override void Down()
    {
        this.Delete
            .Column(nameof(Setting.HabilitaJurosGlobalNaRenegociacao))
            .FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// Built with PrefixoDeTabela, the same helper the CompanyLocal migrations use.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("Setting");
}
