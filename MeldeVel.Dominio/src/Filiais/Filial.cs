/*
 * Maps a branch row from table OBPL and normalizes its identifiers: code 0 becomes 1, the CPF
 * ignores empty writes, and short tax ids written to Cnpj are redirected to Cpf. PessoaFisica,
 * CpfCnpj and Ativa are derived values and are not stored.
 */
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.Filiais
{
    [Table("OBPL")]
    public class Filial
    {
        [NotColumn]
        private int _codigo;
        [NotColumn]
        private string _cpf;
        [NotColumn]
        private string _cnpj;

        [Column("BPLId")]
        public int Codigo
        {
            get
            {
                return _codigo;
            }

            // Code 0 is stored as 1, so a branch read with BPLId 0 reports code 1.
            set
            {
                _codigo = value == 0 ? 1 : value;
            }
        }

        [Column("BPLName")]
        [Obsolete]
        public string NomeDaFilial { get; set; }

        [Column("AliasName")]
        [Obsolete]
        public string AliasName { get; set; }

        [NotColumn]
        public string NomeDaEmpresa { get; set; }

        [Column("RevOffice")]
        public string Cpf
        {
            get
            {
                return _cpf ?? "";
            }

            // Null or empty values are ignored and any CPF already set is kept. The getter turns a
            // missing CPF into an empty string.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _cpf = value;
                }
            }
        }

        [NotColumn]
        public bool PessoaFisica => string.IsNullOrEmpty(Cnpj?.Trim());

        [Column("TaxIdNum")]
        public string Cnpj
        {
            get
            {
                return _cnpj;
            }
            // If the value's length after RemoveCharacter("/-.") is over 11, the value is kept
            // unstripped as the CNPJ. Anything else, including null, goes to Cpf and leaves _cnpj
            // unchanged. Example: an 11-digit CPF written here ends up in Cpf, so PessoaFisica
            // becomes true while _cnpj stays null.
            set
            {
                var cnpj = value?.RemoveCharacter("/-.");
                if (cnpj?.Length > 11)
                {
                    _cnpj = value;
                }
                else
                {
                    Cpf = value;
                }
            }
        }

        [NotColumn]
        public string CpfCnpj => PessoaFisica ? Cpf : Cnpj;
        [Column("AddrType")]
        public string TipoDoEndereco { get; set; }
        [Column("Street")]
        public string Endereco { get; set; }
        [Column("StreetNo")]
        public string Numero { get; set; }
        [Column("Building")]
        public string Complemento { get; set; }
        [Column("Block")]
        public string Bairro { get; set; }
        [Column("City")]
        public string Cidade { get; set; }
        [Column("State")]
        public string Uf { get; set; }
        [Column("ZipCode")]
        public string Cep { get; set; }
        [Column("Country")]
        public string Pais { get; set; }
        [Column("Disabled")]
        public string Desabilitada { get; set; }

        /// <summary>
        /// Only the exact value "Y" marks the branch as disabled. Null or any other value counts as
        /// active.
        /// </summary>
        [NotColumn]
        public bool Ativa => Desabilitada != "Y";
    }
}
