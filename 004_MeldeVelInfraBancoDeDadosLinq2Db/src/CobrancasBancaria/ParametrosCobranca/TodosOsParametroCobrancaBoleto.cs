using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;

/// <summary>
/// The slip payment method each user uses in each company (ParameterBillOfExchange), in the
/// add-on database.
/// </summary>
public class TodosOsParametroCobrancaBoleto : Repositorio<ParametroCobrancaBoleto>, ITodosOsParametroCobrancaBoleto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
    private readonly string _nomeDaTabela;

    public TodosOsParametroCobrancaBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        ITipoDeAmbiente tipoDeAmbiente, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
        _nomeDaTabela = tipoDeAmbiente.ObterPrefixoDeTabelaCobranca("ParameterBillOfExchange");
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<ParametroCobrancaBoleto>()
            .HasTableName(_nomeDaTabela)
            .Property(p => p.Id).HasColumnName("ID").IsPrimaryKey().IsIdentity()
            .Property(p => p.Computador).HasColumnName("Computer")
            .Property(p => p.EmpresaId).HasColumnName("CompanyID")
            .Property(p => p.FormaDePagamento).HasColumnName("PayMethodCod")
            .Property(p => p.Data).HasColumnName("Date")
            .Property(p => p.UsuarioNome).HasColumnName("UserName");
    }

    public bool ExisteParaEmpresa(int empresaId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, p => p.EmpresaId == empresaId) != null;

    public ParametroCobrancaBoleto ObterPor(int empresaId, string usuarioNome) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, p => p.EmpresaId == empresaId && p.UsuarioNome == usuarioNome);

    public List<ParametroCobrancaBoleto> ObterPor(List<int> empresasIds, string usuarioNome) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, p => empresasIds.Contains(p.EmpresaId) && p.UsuarioNome == usuarioNome);

    public void Incluir(ParametroCobrancaBoleto parametroCobrancaBoleto) =>
        parametroCobrancaBoleto.Id = Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto));

    public void Atualizar(ParametroCobrancaBoleto parametroCobrancaBoleto) => Atualizar(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto);

    public void Remover(ParametroCobrancaBoleto parametroCobrancaBoleto) => Remover(_bancoDeDadosAddon.BancoDeDados, parametroCobrancaBoleto);
}
