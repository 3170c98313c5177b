using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// The payment repository writes the payment date and the grouped journal entry of each payment
/// when the bank's return settles it; existing rows get no date and entry 0.
/// </summary>
[Migration(20261213100001, "Criação dos Campos [DataPagamento] e [LancamentoAgrupadoId] na Tabela Pagamento")]
public class _20261213100001_Criacao_Campos_DataPagamento_LancamentoAgrupadoId_Na_Tabela_Pagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        Create.Column("DataPagamento").OnTable(_nomeDaTabela).AsDateTime().Nullable();
        Create.Column("LancamentoAgrupadoId").OnTable(_nomeDaTabela).AsInt32().NotNullable().WithDefaultValue(0);
    }

    public override void Down()
    {
        Delete.Column("DataPagamento").FromTable(_nomeDaTabela);
        Delete.Column("LancamentoAgrupadoId").FromTable(_nomeDaTabela);
    }
}
