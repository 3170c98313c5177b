/*
 * Stores partner registration remittances through Linq2Db. Every query, insert, update and delete
 * runs against the add-on database from IBancoDeDadosAddon, which is passed into the generic
 * Repositorio helpers. Lookups are by code, by agreement and status with an optional day, and by
 * file name among processed remittances.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.DadosCadastrais;

/// <summary>
/// Remessas of the partners' registration data (IV_IB_AdminCreditoRemessaDadosParceiros), in the add-on database.
/// </summary>
public class TodasAsAdminCreditoRemessaDadosCadastrais : Repositorio<AdminCreditoRemessaDadosParceiros>, ITodasAsRemessaDadosParceiros
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsAdminCreditoRemessaDadosCadastrais(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Looks up by Codigo. ExisteArquivoProcessado treats a null result from ObterSimplesPor as no
    /// match.
    /// </summary>
    public AdminCreditoRemessaDadosParceiros ObterPor(int remessaId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Codigo == remessaId);

    /// <summary>
    /// With a date, only the remessas of that day (whatever their time).
    /// </summary>
    public List<AdminCreditoRemessaDadosParceiros> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum, DateTime? dataRemessa = null)
    {
        // Cast once so that the lambdas compare Status to a captured int.
        var status = (int)statusEnum;

        if (dataRemessa == null)
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ConvenioId == convenioId && (statusEnum == RemessaCobrancaStatusEnum.Todos || r.Status == status));

        // Builds a half-open day range. For a dataRemessa at 15:30, the bounds are 00:00 of that
        // day and 00:00 of the next, so a row at 23:59:59 is included and one at the next midnight
        // is not.
        var inicioDoDia = dataRemessa.Value.Date;
        var inicioDoDiaSeguinte = inicioDoDia.AddDays(1);

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ConvenioId == convenioId && r.Status == status
            && r.DataRemessa >= inicioDoDia && r.DataRemessa < inicioDoDiaSeguinte);
    }

    /// <summary>
    /// Returns the identity the insert produced, and Convert.ToInt32 throws OverflowException if
    /// that value does not fit in an int.
    /// </summary>
    public int Incluir(AdminCreditoRemessaDadosParceiros remessa) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, remessa));

    public void Atualizar(AdminCreditoRemessaDadosParceiros remessa) => Atualizar(_bancoDeDadosAddon.BancoDeDados, remessa);

    public void Remover(AdminCreditoRemessaDadosParceiros remessa) => Remover(_bancoDeDadosAddon.BancoDeDados, remessa);

    /// <summary>
    /// Whether the agreement already has a processed remessa under this file name.
    /// </summary>
    public bool ExisteArquivoProcessado(string nomeDoArquivo, int convenioId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Descricao == nomeDoArquivo && r.ConvenioId == convenioId
            && r.Status == (int)RemessaCobrancaStatusEnum.Processada) != null;
}
