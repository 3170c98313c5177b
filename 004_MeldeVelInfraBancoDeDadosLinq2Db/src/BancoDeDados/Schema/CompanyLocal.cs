using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

/// <summary>
/// Columns of the billing table CompanyLocal that the migrations name.
/// </summary>
public class CompanyLocal
{
    public string EmailAuth2AcessToken { get; set; }
    public DateTime? EmailAuth2ValidadeAcessToken { get; set; }
    public bool UsarPadraoDeNome { get; set; }
    public string PadraoDeNomeXmlNfe { get; set; }
    public string PadraoDeNomeDanfeNfe { get; set; }
    public string PadraoDeNomeXmlNfse { get; set; }
    public string PadraoDeNomeDanfeNfse { get; set; }
}
