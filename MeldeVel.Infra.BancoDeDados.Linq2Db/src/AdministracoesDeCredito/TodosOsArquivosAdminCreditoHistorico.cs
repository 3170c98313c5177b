/*
 * Reads and inserts the history rows of boletos at the credit bureaus on the add-on database. Rows
 * are looked up by one boleto id or a list of them, and inserts take whole lists, all through
 * inherited Repositorio helpers with the add-on connection.
 */
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito;

/// <summary>
/// History of the boletos at the credit bureaus (IV_IB_ArquivosAdministracaoDeCreditoHistorico), in the add-on database.
/// </summary>
public class TodosOsArquivosAdminCreditoHistorico : Repositorio<ArquivosAdministracaoDeCreditoHistorico>, ITodosOsArquivosAdminCreditoHistorico
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsArquivosAdminCreditoHistorico(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns every history row of one boleto; the parameter is compared with BoletoId.
    /// </summary>
    public List<ArquivosAdministracaoDeCreditoHistorico> ObterTodosPor(int codigoBoleto) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, h => h.BoletoId == codigoBoleto);

    /// <summary>
    /// Contains on the list matches rows whose BoletoId is in codigosBoleto.
    /// </summary>
    public List<ArquivosAdministracaoDeCreditoHistorico> ObterTodosPor(List<int> codigosBoleto) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, h => codigosBoleto.Contains(h.BoletoId));

    /// <summary>
    /// Uses IncluirBook, like the insert of the boleto rows.
    /// </summary>
    public void Incluir(List<ArquivosAdministracaoDeCreditoHistorico> historicos) =>
        IncluirBook(_bancoDeDadosAddon.BancoDeDados, historicos.ToArray());
}
