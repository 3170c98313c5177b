/*
 * Reads, adds and deletes the file records of a registration-data remessa, always against the
 * add-on database that the constructor receives. Every read and delete is keyed by the remessa id,
 * so the files of one remessa are handled together as a group.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.DadosCadastrais;

/// <summary>
/// Files of the registration-data remessas (IV_IB_RemessaDadosParceirosArquivo), in the add-on database; the content is in IV_IB_Arquivo.
/// </summary>
public class TodasAsRemessaDadosParceirosArquivo : Repositorio<RemessaDadosParceirosArquivo>, ITodasAsRemessaDadosParceirosArquivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaDadosParceirosArquivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Matches on RemessaId, so every file record of the remessa comes back, not just one.
    /// </summary>
    public List<RemessaDadosParceirosArquivo> ObterPor(int remessaId) => ObterPor(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);

    public void Incluir(RemessaDadosParceirosArquivo remessaArquivo) => Incluir(_bancoDeDadosAddon.BancoDeDados, remessaArquivo);

    /// <summary>
    /// Deletes all file records of the remessa in one call; a remessa id with no files deletes
    /// nothing.
    /// </summary>
    public void Remover(int remessaId) => Remover(_bancoDeDadosAddon.BancoDeDados, a => a.RemessaId == remessaId);
}
