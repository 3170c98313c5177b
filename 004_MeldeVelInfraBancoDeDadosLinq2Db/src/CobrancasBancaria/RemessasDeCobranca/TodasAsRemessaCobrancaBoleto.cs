using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;

/// <summary>
/// The slips sent in each billing remittance (IV_IB_RemittanceBillOfExchange).
/// </summary>
public class TodasAsRemessaCobrancaBoleto : Repositorio<RemessaCobrancaBoleto>, ITodasAsRemessaCobrancaBoleto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaCobrancaBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<RemessaCobrancaBoleto> ObterPor(int remessaId) => ObterPor(Banco, b => b.RemessaId == remessaId);

    /// <summary>
    /// The links of the slips given to remittances in the status given, with that status filled.
    /// </summary>
    public List<RemessaCobrancaBoleto> ObterPorRemessaAberta(List<int> boletosIds, int statusDaRemessa)
    {
        return Executar(Banco, db =>
        {
            var consulta = from boleto in ObterTabela(db)
                           join remessa in ObterTabela<RemessaCobranca>(db) on boleto.RemessaId equals remessa.Codigo
                           where boletosIds.Contains(boleto.BoletoId) && remessa.Status == statusDaRemessa
                           select new { boleto, remessa.Status };
            return consulta.ToList().Select(r =>
            {
                r.boleto.RemessaStatus = r.Status;
                return r.boleto;
            }).ToList();
        });
    }

    public void Incluir(List<RemessaCobrancaBoleto> remessaBoletos) => Incluir(Banco, remessaBoletos.ToArray());

    public void Atualizar(List<RemessaCobrancaBoleto> remessaBoletos) => Atualizar(Banco, remessaBoletos.ToArray());

    public void Remover(List<RemessaCobrancaBoleto> remessaBoletos) => Remover(remessaBoletos.Select(b => b.Id).ToList());

    public void Remover(int remessaId) => Remover(Banco, b => b.RemessaId == remessaId);

    public void Remover(List<int> remessaBoletosIds) => Remover(Banco, b => remessaBoletosIds.Contains(b.Id));
}
