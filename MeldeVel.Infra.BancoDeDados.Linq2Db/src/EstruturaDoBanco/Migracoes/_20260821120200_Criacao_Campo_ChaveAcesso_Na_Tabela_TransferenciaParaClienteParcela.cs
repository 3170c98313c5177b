/*
 * Adds a nullable ChaveDeAcesso column, a string of up to 44 characters, to the table mapped by
 * TransferenciaParaClienteParcelaMs. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260821120200, "Criação do Campo [ChaveDeAcesso] na Tabela TransferenciaParaClienteParcela")]
public class _20260821120200_Criacao_Campo_ChaveAcesso_Na_Tabela_TransferenciaParaClienteParcela : Migration
{
    /// <summary>
    /// The prefixed name is shared by Up and Down.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(TransferenciaParaClienteParcelaMs.NomeDaTabela);

    /// <summary>
    /// Alter.Table().AddColumn is used here instead of Create.Column. Both add a column to an
    /// existing table.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela).AddColumn("ChaveDeAcesso").AsString(44).Nullable();

    /// <summary>
    /// Rolling back discards any stored keys.
    /// </summary>
    public override void Down() => Delete.Column("ChaveDeAcesso").FromTable(_nomeDaTabela);
}
