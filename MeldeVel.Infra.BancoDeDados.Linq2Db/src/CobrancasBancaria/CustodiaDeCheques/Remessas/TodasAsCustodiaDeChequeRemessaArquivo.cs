/*
 * Stores the files attached to a cheque custody remittance in the add-on database via Repositorio.
 * A remittance's files are read by RemessaId and added or removed one entity at a time, or all
 * removed at once for a remittance.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas;

/// <summary>
/// Files of the cheque custody remittances (IV_IB_CustodiaDeChequeRemessaArquivo), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRemessaArquivo : Repositorio<CustodiaDeChequeRemessaArquivo>, ITodasAsCustodiaDeChequeRemessaArquivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRemessaArquivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Gives every file linked to the remittance as a list.
    /// </summary>
    public List<CustodiaDeChequeRemessaArquivo> ObterPor(int remessaId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);

    public void Incluir(CustodiaDeChequeRemessaArquivo remessaArquivo) => Incluir(_bancoDeDadosAddon.BancoDeDados, remessaArquivo);

    public void Remover(CustodiaDeChequeRemessaArquivo remessaArquivo) => Remover(_bancoDeDadosAddon.BancoDeDados, remessaArquivo);

    /// <summary>
    /// A predicate delete on RemessaId removes all files of the remittance in one call.
    /// </summary>
    public void Remover(int remessaId) => Remover(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);
}
