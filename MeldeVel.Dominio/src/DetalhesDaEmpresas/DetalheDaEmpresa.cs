/*
 * Reads company settings from the OADM table, such as name, branch mode, holiday table, currency,
 * tax ids, country and decimal places. The address fields and the segmented-chart flag are not
 * mapped and stay unset until the caller fills them. Derived flags pick CPF or CNPJ and tell a
 * Brazilian base from a foreign one.
 */
using LinqToDB.Mapping;
using MeldeVel.Dominio.Filiais;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    [Table("OADM")]
    public class DetalheDaEmpresa
    {
        private const string PaisBr = "BR";
        private int    _codigo;
        private string _pais;

        /// <summary>
        /// Values of 0 or below are stored as 1, so -5 reads back as 1; if never set, it still
        /// reads 0.
        /// </summary>
        [NotColumn] public int Codigo { get => _codigo; set => _codigo = value <= 0 ? 1 : value; }
        [Column(Name = "CompnyName")] public string NomeDaFilial { get; set; }
        /// <summary>
        /// Maps the same CompnyName column as NomeDaFilial, so both get the same name.
        /// </summary>
        [Column(Name = "CompnyName")] public string RazaoSocial { get; set; }
        [Column(Name = "MltpBrnchs")] public bool MultiplasFiliaisAtivada { get; set; }
        [Column(Name = "HldCode")] public string CodigoDaTabelaDeFeriado { get; set; }
        [Column(Name = "MainCurncy")] public string MoedaCorrente { get; set; }
        [Column(Name = "TaxIdNum")] public string Cnpj { get; set; }
        [Column(Name = "RevOffice")] public string Cpf { get; set; }
        /// <summary>
        /// True when Cnpj is null, empty or only spaces, and then CpfCnpj returns Cpf.
        /// </summary>
        [NotColumn] public bool PessoaFisica => string.IsNullOrEmpty(Cnpj?.Trim());
        [NotColumn] public string CpfCnpj => PessoaFisica ? Cpf : Cnpj;
        [NotColumn] public string TipoDoEndereco { get; set; }
        [NotColumn] public string Endereco { get; set; }
        [NotColumn] public string Numero { get; set; }
        [NotColumn] public string Complemento { get; set; }
        [NotColumn] public string Bairro { get; set; }
        [NotColumn] public string Cidade { get; set; }
        [NotColumn] public string Uf { get; set; }
        [NotColumn] public string Cep { get; set; }
        [Column(Name = "Country")] public string Pais { get => _pais; set => _pais = value; }
        /// <summary>
        /// A null or empty country counts as foreign; only BR, in any letter case under
        /// current-culture rules, counts as Brazilian.
        /// </summary>
        [NotColumn] public bool BaseEstrangeira => !string.Equals(_pais, PaisBr, System.StringComparison.CurrentCultureIgnoreCase);
        [Column(Name = "SumDec")] public int CasasDecimaisDeValores { get; set; }
        [Column(Name = "RateDec")] public int CasasDecimaisDeTaxas { get; set; }
        [NotColumn] public bool PlanoDeContaSegmentado { get; set; }
    }
}
