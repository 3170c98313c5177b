using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds the online payment API key, token and sequence to the payment contract table, where they
/// are missing: no migration creates them, 20250311120059 copies the sequences out of them and
/// 20260625103301 widens the token after this one.
/// </summary>
[Migration(20250311120000, "Criação dos campos de API na tabela [ContratoDePagamento]")]
public class _20250311120000_Criacao_Dos_Campos_De_Api_Na_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
    private readonly string[] _campos = { "ChaveAutenticacao1Api", "TokenApi", "SequencialPagamentoOnline" };

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao1Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TokenApi")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SequencialPagamentoOnline")?.AsInt32().Nullable();
    }

    public override void Down()
    {
        foreach (var campo in _campos)
            if (Schema.Table(_nomeDaTabela).Column(campo).Exists())
                Delete.Column(campo).FromTable(_nomeDaTabela);
    }
}
