/*
 * The VAN API records are read and written in the logged company's database. The check for linked
 * processes reads two databases: billing contracts come from the add-on database, while payment
 * contracts and statement settings come from the company database. That method joins all three
 * kinds into one text.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline;

/// <summary>
/// The VAN APIs (IV_IB_VanOnlineApi) in the logged-in company database.
/// </summary>
public class TodasAsVanOnlineApi : Repositorio<VanOnlineApi>, ITodasAsVanOnlineApi
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsVanOnlineApi(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Each CRUD member delegates to the base repository with the company database name taken at
    /// call time.
    /// </summary>
    public VanOnlineApi ObterPor(int id) => ObterSimplesPor(_empresaLogada.CompanyDb, v => v.Id == id);

    public List<VanOnlineApi> ObterTodas() => ObterTodas(_empresaLogada.CompanyDb);

    public void Incluir(VanOnlineApi vanOnlineApi) => Incluir(_empresaLogada.CompanyDb, vanOnlineApi);

    public void Atualizar(VanOnlineApi vanOnlineApi) => Atualizar(_empresaLogada.CompanyDb, vanOnlineApi);

    public void Remover(VanOnlineApi vanOnlineApi) => Remover(_empresaLogada.CompanyDb, vanOnlineApi);

    /// <summary>
    /// Names the processes integrated through the VAN: billing contracts, payment contracts and
    /// statement settings. Empty when none is linked.
    /// </summary>
    public string ValidaVanVinculadaProcesso(int id)
    {
        // The billing contracts are kept in the add-on's database, the others in the company's.
        var contratosDeCobranca = Executar(_bancoDeDadosAddon.BancoDeDados, db => ObterTabela<ContratoBancario>(db)
            .Where(c => c.IntegracaoVanApi && c.VanApiCodigo == id)
            .Select(c => c.Codigo).ToList());
        // Only rows whose IntegracaoVanApi flag is on count. A row that still holds this
        // VanApiCodigo but has the flag off is not reported.
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // Every ToList runs its query first, and the text is then built in memory. The order
            // is billing, then payment, then statement. For example, billing contract 3 and
            // payment contract 7 give "Contrato de Cobrança Nº [3], Contrato de Pagamento Nº [7]".
            var vinculos = contratosDeCobranca
                .Select(c => $"Contrato de Cobrança Nº [{c}]")
                .Concat(ObterTabela<ContratoBancarioDePagamento>(db)
                    .Where(c => c.IntegracaoVanApi && c.VanApiCodigo == id)
                    .Select(c => c.Codigo).ToList()
                    .Select(c => $"Contrato de Pagamento Nº [{c}]"))
                .Concat(ObterTabela<ExtratoConfiguracao>(db)
                    .Where(c => c.IntegracaoVanApi && c.VanApiCodigo == id)
                    .Select(c => c.Id).ToList()
                    .Select(c => $"Configuração de Extrato Nº [{c}]"));
            return string.Join(", ", vinculos);
        });
    }
}
