/*
 * Persists the links between remittances and custodied cheques and reads them back enriched with
 * custody and remittance data. Writes go straight through Repositorio on the add-on database.
 * Every read goes through ObterComCustodia, which joins each link row to its custody and its
 * remittance and projects the combined fields into the link entity. Only then is the caller's
 * filter applied.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas;

/// <summary>
/// Cheques of the cheque custody remittances (IV_IB_CustodiaDeChequeRemessaCheque), read with the custody and remittance data, in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRemessaCheque : Repositorio<CustodiaDeChequeRemessaCheque>, ITodasAsCustodiaDeChequeRemessaCheque
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRemessaCheque(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<CustodiaDeChequeRemessaCheque> ObterPor(int remessaId) => ObterComCustodia(c => c.RemessaId == remessaId);

    /// <summary>
    /// Matches the link's own Codigo, not the custody code; ObterPorRemessaAberta filters on
    /// CodigoCustodiaCheque instead.
    /// </summary>
    public List<CustodiaDeChequeRemessaCheque> ObterPor(List<int> codigos) => ObterComCustodia(c => codigos.Contains(c.Codigo));

    public void Incluir(List<CustodiaDeChequeRemessaCheque> remessaCheques) => Incluir(_bancoDeDadosAddon.BancoDeDados, remessaCheques.ToArray());

    public void Atualizar(List<CustodiaDeChequeRemessaCheque> remessaCheques) => Atualizar(_bancoDeDadosAddon.BancoDeDados, remessaCheques.ToArray());

    public void Remover(List<CustodiaDeChequeRemessaCheque> remessaCheques) => Remover(_bancoDeDadosAddon.BancoDeDados, remessaCheques.ToArray());

    public void Remover(int remessaId) => Remover(_bancoDeDadosAddon.BancoDeDados, c => c.RemessaId == remessaId);

    /// <summary>
    /// Deletes by the links' own Codigo values, the same key ObterPor(List&lt;int&gt;) reads by.
    /// </summary>
    public void Remover(List<int> ids) => Remover(_bancoDeDadosAddon.BancoDeDados, c => ids.Contains(c.Codigo));

    /// <summary>
    /// The links of the given custodies to remittances in the given status.
    /// </summary>
    public List<CustodiaDeChequeRemessaCheque> ObterPorRemessaAberta(List<int> chequeIds, int statusRemessa) =>
        ObterComCustodia(c => chequeIds.Contains(c.CodigoCustodiaCheque) && c.RemessaStatus == statusRemessa);

    /// <summary>
    /// Both joins are inner joins, so a link whose custody or remittance row is missing is left out
    /// of every read. Where runs on the projected shape, so filters can test fields filled by the
    /// joins, such as RemessaStatus and CodigoCheque.
    /// </summary>
    private List<CustodiaDeChequeRemessaCheque> ObterComCustodia(System.Linq.Expressions.Expression<Func<CustodiaDeChequeRemessaCheque, bool>> filtro)
    {
        // ToList runs inside the Executar callback, so the caller gets a loaded list rather than a
        // deferred query.
        return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            (from vinculo in ObterTabela(db)
             join custodia in ObterTabela<CustodiaDeCheque>(db) on vinculo.CodigoCustodiaCheque equals custodia.Codigo
             join remessa in ObterTabela<CustodiaDeChequeRemessa>(db) on vinculo.RemessaId equals remessa.Codigo
             select new CustodiaDeChequeRemessaCheque
             {
                 // The link keys come from the link row itself. The cheque, bank, partner, date
                 // and value fields are copied from the custody, and RemessaStatus comes from the
                 // remittance.
                 Codigo = vinculo.Codigo,
                 RemessaId = vinculo.RemessaId,
                 CodigoCustodiaCheque = vinculo.CodigoCustodiaCheque,
                 CodigoCheque = custodia.CodigoCheque,
                 NumeroCheque = custodia.NumeroCheque,
                 PaisBanco = custodia.PaisBanco,
                 NumeroBanco = custodia.NumeroBanco,
                 Agencia = custodia.Agencia,
                 Conta = custodia.Conta,
                 ContaContabil = custodia.ContaContabil,
                 CodigoParceiro = custodia.CodigoParceiro,
                 NomeParceiro = custodia.NomeParceiro,
                 DataCheque = custodia.DataCheque,
                 DataRecibo = custodia.DataRecibo,
                 CotasAReceberId = custodia.CotasAReceberId,
                 ValorCheque = custodia.ValorCheque,
                 EhPreDatado = custodia.EhPreDatado,
                 FilialId = custodia.FilialId,
                 StatusChequeId = custodia.StatusId,
                 RemessaStatus = remessa.Status,
                 CodigoDeBarraCheque = custodia.CodigoDeBarra,
                 AgenciaContrato = custodia.AgenciaContrato,
                 ContaContrato = custodia.ContaContrato
             })
            .Where(filtro)
            .ToList());
    }
}
