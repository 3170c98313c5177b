/*
 * Describes one bank's CNAB 400 collection remittance layout. It holds fixed identity data: bank
 * code, description, country, layout type, one wallet and one boleto format. The document-species,
 * action and occurrence lookups are passed through to a tables object created in the constructor.
 * The boleto mode is read live from the license-property object.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400;

public class BancoFinaxisCob400Layout : ILayoutDeCobranca
{
    private readonly TabelasDoBancoFinaxisCob _tabelasDoBancoFinaxis;

    public BancoFinaxisCob400Layout()
    {
        _tabelasDoBancoFinaxis = new TabelasDoBancoFinaxisCob();
        PropriedadeDaLicenca = new BancoFinaxisCobPropriedadeDaLicenca();
        Carteiras = new List<ICarteira>
        {
            new Carteira { Codigo = "10", Nome = "10- Cobrança Simples", Tipo = "10" }
        };

        FormatosDeBoleto = new List<string> { "094_Boleto" };
    }

    /// <summary>
    /// Built from the first bank code, so it yields "094_Cnab400".
    /// </summary>
    public string CodigoDoLayout => $"{CodigosDeBanco[0]}_Cnab400";

    public string DescricaoDoLayout => "Banco Finaxis CNAB400";

    /// <summary>
    /// Each read returns a new list, so changes a caller makes to it are not kept.
    /// </summary>
    public List<string> CodigosDeBanco => new() { "094" };

    public List<string> Paises => new() { "BR" };

    public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

    public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
    {
        return _tabelasDoBancoFinaxis.ObterSiglaEspeciesDeDocumentos();
    }

    public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
    {
        return _tabelasDoBancoFinaxis.OcorrenciaBancarias();
    }

    public List<string> FormatosDeBoleto { get; }

    public Dictionary<string, string> ObterAcoesRemessa()
    {
        return _tabelasDoBancoFinaxis.ObterAcoesDaRemessa();
    }

    public Dictionary<string, string> ObterEspecieDocumento()
    {
        return _tabelasDoBancoFinaxis.ObterEspeciesDeDocumentos();
    }

    public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }

    public List<ICarteira> Carteiras { get; }

    public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
}
