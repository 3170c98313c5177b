using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ModalidadesDoBanco;

/// <summary>
/// The billing kinds of each bank and the slip modality each maps to (IV_IB_BankMode).
/// </summary>
public class TodasAsModalidadeDoBanco : Repositorio<ModalidadeDoBanco>, ITodasAsModalidadeDoBanco
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsModalidadeDoBanco(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The bank's modalities; a bank with none stored gets the default ones (as the old add-on's
    /// BankMode seeds them).
    /// </summary>
    public List<ModalidadeDoBanco> ObterTodasPor(string bancoCodigo)
    {
        var modalidades = ObterPor(Banco, m => m.BancoCodigo == bancoCodigo);
        return modalidades.Any() ? modalidades : ModalidadesPadrao();
    }

    /// <summary>
    /// One modality for each billing kind of the bank (the first stored when one is repeated),
    /// the kind the return occurrences are matched on; a bank with none stored gets the defaults.
    /// </summary>
    public List<ModalidadeDoBanco> ObterAgrupadoPor(string bancoCodigo)
    {
        var modalidades = ObterPor(Banco, m => m.BancoCodigo == bancoCodigo);
        return modalidades.Any()
            ? modalidades.OrderBy(m => m.Id).GroupBy(m => m.TipoDeCobranca).Select(g => g.First()).ToList()
            : ModalidadesPadrao();
    }

    private static List<ModalidadeDoBanco> ModalidadesPadrao() => new List<ModalidadeDoBanco>
    {
        new ModalidadeDoBanco { BancoCodigo = "001", TipoDeCobranca = 1, Descricao = "Simples", ModalidadeEnum = ModalidadeDeBoletoEnum.Normal },
        new ModalidadeDoBanco { BancoCodigo = "001", TipoDeCobranca = 2, Descricao = "Vinculada", ModalidadeEnum = ModalidadeDeBoletoEnum.Vinculado },
        new ModalidadeDoBanco { BancoCodigo = "001", TipoDeCobranca = 4, Descricao = "Descontada", ModalidadeEnum = ModalidadeDeBoletoEnum.Descontado },
        new ModalidadeDoBanco { BancoCodigo = "001", TipoDeCobranca = 7, Descricao = "Simples Cart. 17", ModalidadeEnum = ModalidadeDeBoletoEnum.Normal },
        new ModalidadeDoBanco { BancoCodigo = "001", TipoDeCobranca = 8, Descricao = "Vendor", ModalidadeEnum = ModalidadeDeBoletoEnum.Normal },
        new ModalidadeDoBanco { BancoCodigo = "341", TipoDeCobranca = 4, Descricao = "Descontada", ModalidadeEnum = ModalidadeDeBoletoEnum.Descontado }
    };
}
