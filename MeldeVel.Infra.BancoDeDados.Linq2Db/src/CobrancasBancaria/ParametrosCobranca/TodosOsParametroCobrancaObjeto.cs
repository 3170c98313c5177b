/*
 * Stores which SAP document kinds each billing parameter covers, in an environment-prefixed table
 * of the add-on database. Reads by one or several parameter ids pass through PreencherNomes, which
 * fills a missing name from the document kind enum before returning. Removal deletes by the
 * entities' Id values.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;

/// <summary>
/// The SAP document kinds each billing print setting covers (ParameterObjectCode), in the add-on
/// database.
/// </summary>
public class TodosOsParametroCobrancaObjeto : Repositorio<ParametroCobrancaObjeto>, ITodosOsParametroCobrancaObjeto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly string _nomeDaTabela;

    public TodosOsParametroCobrancaObjeto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        ITipoDeAmbiente tipoDeAmbiente, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        // The prefixed table name is fixed at construction and used by the mapping below.
        _nomeDaTabela = tipoDeAmbiente.ObterPrefixoDeTabelaCobranca("ParameterObjectCode");
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Maps to the prefixed table with an identity ID. ObjetoCodigoEnum is kept out of the
        // columns and lives only in memory.
        fluentMappingBuilder.Entity<ParametroCobrancaObjeto>()
            .HasTableName(_nomeDaTabela)
            .Property(o => o.Id).HasColumnName("ID").IsPrimaryKey().IsIdentity()
            .Property(o => o.ParametroId).HasColumnName("ParameterID")
            .Property(o => o.ObjetoCodigo).HasColumnName("ObjectCode")
            .Property(o => o.ObjetoNome).HasColumnName("ObjectName")
            .Property(o => o.ObjetoCodigoEnum).IsNotColumn();
    }

    public List<ParametroCobrancaObjeto> ObterPor(int parametroId) =>
        PreencherNomes(ObterPor(_bancoDeDadosAddon.BancoDeDados, o => o.ParametroId == parametroId));

    public List<ParametroCobrancaObjeto> ObterPor(List<int> parametrosIds) =>
        PreencherNomes(ObterPor(_bancoDeDadosAddon.BancoDeDados, o => parametrosIds.Contains(o.ParametroId)));

    /// <summary>
    /// Rows written by the old add-on (ParameterObjectCode) hold no ObjectName: the SAP document kind names them.
    /// </summary>
    private static List<ParametroCobrancaObjeto> PreencherNomes(List<ParametroCobrancaObjeto> objetos)
    {
        // Casts the stored ObjetoCodigo to ObjetoDeDocumentoEnum and takes its name through
        // ObterNome; rows that already carry a name keep it. ToList fixes the set before ForEach
        // changes the names it was filtered on.
        objetos.Where(o => string.IsNullOrEmpty(o.ObjetoNome)).ToList()
            .ForEach(o => o.ObjetoNome = ((ObjetoDeDocumentoEnum)o.ObjetoCodigo).ObterNome());
        // Returns the same list instance, changed in place.
        return objetos;
    }

    public void Incluir(List<ParametroCobrancaObjeto> objetos) => Incluir(_bancoDeDadosAddon.BancoDeDados, objetos.ToArray());

    public void Remover(List<ParametroCobrancaObjeto> objetos)
    {
        // Deletes by Id only; an empty list removes nothing.
        var ids = objetos.Select(o => o.Id).ToList();
        Remover(_bancoDeDadosAddon.BancoDeDados, o => ids.Contains(o.Id));
    }
}
