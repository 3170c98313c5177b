using LicenseControlLib.ApiRequests.Interfaces;

namespace LicenseControlLib.ApiRequests.Models;

/// <summary>
/// The licence as the server answers it; the snake_case members match the wire names, and the
/// Portuguese properties alias them.
/// </summary>
public class RetornoDaLicenca : IComIdDaLicenca
{
    public string hash_license_id;
    public string produto;
    public DateTime? data_de_expiracao;
    public int? dias_para_expirar;
    public LicenceTypeEnum tipo_de_licenca;

    public string HashLicenseId { get => hash_license_id; set => hash_license_id = value; }
    public string Produto { get => produto; set => produto = value; }
    public DateTime? DataDeExpiracao { get => data_de_expiracao; set => data_de_expiracao = value; }
    /// <summary>
    /// Null when the server does not say how many days are left.
    /// </summary>
    public int? DiasParaExpirar { get => dias_para_expirar; set => dias_para_expirar = value; }
    public LicenceTypeEnum TipoDeLicenca { get => tipo_de_licenca; set => tipo_de_licenca = value; }
}
