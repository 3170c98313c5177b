/*
 * Reads and writes the installment rows linked to transfers to customers. It always uses the
 * logged-in company's database and works by transfer id or in whole batches through the
 * Repositorio base.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes;

/// <summary>
/// The customer installments paid by each transfer to a customer
/// (IV_IB_TransferenciaParaClienteParcela).
/// </summary>
public class TodasAsTransferenciaParaClienteParcela : Repositorio<TransferenciaParaClienteParcela>, ITodasAsTransferenciaParaClienteParcela
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsTransferenciaParaClienteParcela(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// Adds no fluent mapping, so the installment entity goes to the database with the mapping it
    /// already carries.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Matches the installment's TransferenciaId, which is the key of its parent transfer to a
    /// customer.
    /// </summary>
    public List<TransferenciaParaClienteParcela> ObterPor(int transferenciaParaClienteId) =>
        ObterPor(_empresaLogada.CompanyDb, p => p.TransferenciaId == transferenciaParaClienteId);

    /// <summary>
    /// Does the same lookup for many transfers at once as an IN; an empty list returns no
    /// installment.
    /// </summary>
    public List<TransferenciaParaClienteParcela> ObterParcelaVinculadaATransfClientePor(List<int> transferenciasIds) =>
        ObterPor(_empresaLogada.CompanyDb, p => transferenciasIds.Contains(p.TransferenciaId));

    /// <summary>
    /// Each batch is handed to the base as an array, in list order.
    /// </summary>
    public void Incluir(List<TransferenciaParaClienteParcela> parcelas) => Incluir(_empresaLogada.CompanyDb, parcelas.ToArray());

    public void Atualizar(List<TransferenciaParaClienteParcela> parcelas) => Atualizar(_empresaLogada.CompanyDb, parcelas.ToArray());

    public void Remover(List<TransferenciaParaClienteParcela> parcelas) => Remover(_empresaLogada.CompanyDb, parcelas.ToArray());
}
