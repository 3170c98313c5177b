/*
 * Reads, adds and deletes the file records of a credit-bureau remessa in the add-on database.
 * Every read and delete is keyed by the remessa id, so the files of one remessa are handled
 * together.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;

/// <summary>
/// Files of the credit bureau remessas (IV_IB_AdministracaoDeCreditoRemessaArquivo), in the add-on database; the content is in IV_IB_Arquivo.
/// </summary>
public class TodasAsAdminCreditoRemessaArquivo : Repositorio<AdminCreditoRemessaArquivo>, ITodasAsAdminCreditoRemessaArquivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRemessaArquivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Gives every file record that carries the remessa id, as a list.
    /// </summary>
    public List<AdminCreditoRemessaArquivo> ObterPor(int remessaId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);

    /// <summary>
    /// Adds a single record, so several files need one call each.
    /// </summary>
    public void Incluir(AdminCreditoRemessaArquivo remessaArquivo) => Incluir(_bancoDeDadosAddon.BancoDeDados, remessaArquivo);

    /// <summary>
    /// Deletes every file record of the remessa at once; an unknown id deletes nothing.
    /// </summary>
    public void Remover(int remessaId) => Remover(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);
}
