/*
 * Adds a nullable boolean column to the billing-prefixed ContractBank table and removes it in
 * Down. Up resolves the connection types to learn whether the target database is HANA. It then
 * picks a default that suits that engine.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260821145511L,
    "Criação do campo [BuscarArquivoRetornoPorNomeConfigurado] na tabela [ContractBank]")]
public class _20260821145511_Criacao_Campo_Busca_Arquivo_Retorno_Por_Nome_Configurado : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContractBank");

    public override void Up()
    {
        var tiposDeConexaoComBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

        var ehHana = tiposDeConexaoComBancoDeDados.EhHana;

        // On HANA the default is written as the raw SQL literal false. Elsewhere it is the integer
        // 0. The cast to object gives both branches of the conditional one type for
        // WithDefaultValue.
        var valorPadraoAdicionado = ehHana ? RawSql.Insert("false") : (object)0;

        Create.Column("BuscarArquivoRetornoPorNomeConfigurado")
            .OnTable(name: _nomeDaTabela)
              .AsBool(ehHana)
            .Nullable()
            .WithDefaultValue(value: valorPadraoAdicionado);
    }

    public override void Down()
    {
        Delete.Column("BuscarArquivoRetornoPorNomeConfigurado").FromTable(_nomeDaTabela);
    }
}
