/*
 * Drops NaoGerarSegmentoF from the prefixed ContratoDePagamento table. FluentMigrator applies
 * versions in ascending number order, so GerarSegmentoF has already been added when this runs.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230308111401, "Exclusao do Campo [NaoGerarSegmentoF] na Tabela ContratoDePagamento ")]
public class _20230308111401_Exclusao_do_Campo_NaoGerarSegmentoF_na_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("ContratoDePagamento");

    public override void Up()
    {
        Delete.Column("NaoGerarSegmentoF").FromTable(_nomeDaTabela);
    }
    public override void Down()
    {
    }
}
