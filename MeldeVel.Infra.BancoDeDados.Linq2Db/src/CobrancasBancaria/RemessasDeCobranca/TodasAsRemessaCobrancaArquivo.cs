/*
 * Keeps the file rows of each remittance in the add-on database. It can read or delete them by
 * remittance id, insert a row with the generated key written back, or delete a single row.
 */
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;

/// <summary>
/// The files generated for each billing remittance (IV_IB_RemittanceFile), pointing at the stored archive.
/// </summary>
public class TodasAsRemessaCobrancaArquivo : Repositorio<RemessaCobrancaArquivo>, ITodasAsRemessaCobrancaArquivo
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaCobrancaArquivo(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<RemessaCobrancaArquivo> ObterPor(int remessaId) => ObterPor(Banco, a => a.RemessaId == remessaId);

    /// <summary>
    /// Stores the identity from IncluirComIdentity in Codigo. The method returns nothing, so
    /// callers read the new key from the object.
    /// </summary>
    public void Incluir(RemessaCobrancaArquivo remessaArquivo) =>
        remessaArquivo.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, remessaArquivo));

    public void Remover(RemessaCobrancaArquivo remessaArquivo) => Remover(Banco, remessaArquivo);

    /// <summary>
    /// Deletes every file row of the remittance with one predicate, without loading the rows first.
    /// </summary>
    public void Remover(int remessaId) => Remover(Banco, a => a.RemessaId == remessaId);
}
