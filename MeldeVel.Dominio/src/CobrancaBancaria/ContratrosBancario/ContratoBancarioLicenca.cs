/*
 * LinqToDB mapping of a license that ties a bank contract to a charge file, a boleto modality, a
 * bank, a wallet and a remittance layout. The constructor sets ArquivoCobranca and
 * PropriedadeDaLicenca to new objects, so both start non-null. Both are NotColumn, so their
 * contents come from outside the mapping. ModalidadeEnum is a typed view over the stored
 * ModalidadeId.
 */
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContractBankLicense")]
    public class ContratoBancarioLicenca
    {
        public ContratoBancarioLicenca()
        {
            ArquivoCobranca = new ArquivoCobranca();
            PropriedadeDaLicenca = new ContratoBancarioPropriedadeDaLicenca();
        }

        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column("ArquiveId")] public int ArquivoId { get; set; }

        /// <summary>
        /// NomeDoArquivo and ModalidadeDescricao are display text that callers fill; they are not
        /// stored.
        /// </summary>
        [NotColumn] public string NomeDoArquivo { get; set; }

        [Column("ModeId")] public int ModalidadeId { get; set; }
        /// <summary>
        /// Reads and writes the same integer as ModalidadeId. The cast does not check that the
        /// number is a defined ModalidadeDeBoletoEnum member.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeEnum { get => (ModalidadeDeBoletoEnum)ModalidadeId; set => ModalidadeId = (int)value; }

        [NotColumn] public string ModalidadeDescricao { get; set; }

        [Column("ContractBankId")] public int ContratoId { get; set; }

        [Column("OtherInfo1")] public string OutrasInformacoes { get; set; }

        [Column("Branch")] public string Agencia { get; set; }

        [NotColumn] public ArquivoCobranca ArquivoCobranca { get; set; }

        [NotColumn] public ContratoBancarioPropriedadeDaLicenca PropriedadeDaLicenca { get; set; }

        [Column("BankCode")] public string BancoCodigo { get; set; }

        [Column("WalletCode")] public string CarteiraCodigo { get; set; }

        [Column("SourceBank")] public bool OrigemBanco { get; set; }

        [Column] public string LayoutRemessa { get; set; }

        [Column] public string CarteiraNome { get; set; }

        [Column] public string SacadorAvalista { get; set; }

        [Column] public bool GerarRegistroNotaFiscalNaRemessa { get; set; }

        [Column] public string CnpjCpfSacador { get; set; }
    }
}
