/*
 * Builds the company detail of a company database inside one Executar call by reading the first
 * row of three tables. First comes the detail row itself. Next comes the address row, whose fields
 * are copied onto the detail. Last comes the segmented chart-of-accounts row, whose text flag
 * becomes a bool. DefinirExtrutura registers no mapping in this class.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;

/// <summary>
/// The company details of SAP (OADM), with its address (ADM1) and the segmented chart-of-accounts
/// flag (CINF).
/// </summary>
public class TodosOsDetalhesDaEmpresa : Repositorio<DetalheDaEmpresa>, IDetalhesDaEmpresa
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDetalhesDaEmpresa(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// companyDb chooses which database is read. When it is null, which is the default, the
    /// logged-in company's database is used.
    /// </summary>
    public DetalheDaEmpresa Obter(string companyDb = null)
    {
        return Executar(companyDb ?? _empresaLogada.CompanyDb, banco =>
        {
            var detalhe = ObterTabela(banco).FirstOrDefault();
            // Without a detail row the method returns null, and the address and segmentation
            // tables are never read.
            if (detalhe is null) return null;

            var endereco = ObterTabela<EnderecoDaEmpresa>(banco).FirstOrDefault();
            // Without an address row, the address properties keep whatever values the detail row
            // already held.
            if (endereco is not null)
            {
                detalhe.TipoDoEndereco = endereco.TipoDoEndereco;
                detalhe.Endereco = endereco.Endereco;
                detalhe.Numero = endereco.Numero;
                detalhe.Complemento = endereco.Complemento;
                detalhe.Bairro = endereco.Bairro;
                detalhe.Cidade = endereco.Cidade;
                detalhe.Uf = endereco.Uf;
                detalhe.Cep = endereco.Cep;
            }

            var contaSegmentada = ObterTabela<DetalheDaEmpresaContaSegmentada>(banco).FirstOrDefault();
            // Only the exact text "Y" gives true. A missing segmentation row, a null value or any
            // other text gives false.
            detalhe.PlanoDeContaSegmentado = contaSegmentada?.PlanoDeContaSegmentado == "Y";
            return detalhe;
        });
    }
}
