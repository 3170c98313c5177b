/*
 * Maps a company bank account row from table DSC1 through LinqToDB attributes. The branch and
 * account getters join the stored number with its separate check digit on read, while the setters
 * keep the raw value. NumeroDaContaSap reads and writes the same account field without adding the
 * digit.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    [Table("DSC1")]
    public class ContaBancariaDaEmpresa
    {
        private string _numeroDaAgencia;
        private string _numeroDaConta;

        [Column("Country")]
        public string CodigoDoPais { get; set; }
        [Column("BankCode")]
        public string CodigoDoBanco { get; set; }
        [Column("Branch")]
        public string NumeroDaAgencia
        {
            // If the stored value already holds a hyphen, it is returned unchanged. Otherwise the
            // check digit is appended when one exists. Example: "1234" with digit "5" gives
            // "1234-5", and "1234-5" stays as is. A null number with digit "5" gives "-5".
            get
            {
                var digitos = _numeroDaAgencia?.Trim().Split('-');

                if (digitos?.Length > 1)
                {
                    return _numeroDaAgencia;
                }
                else if (!string.IsNullOrEmpty(DigitoVerificadoDaAgencia))
                {
                    return _numeroDaAgencia + "-" + DigitoVerificadoDaAgencia;
                }
                return _numeroDaAgencia;
            }
            set
            {
                _numeroDaAgencia = value;
            }
        }
        [Column("BranchChk")]
        public string DigitoVerificadoDaAgencia { get; set; }
        [Column("Account")]
        public string NumeroDaConta
        {
            // Follows the same rule as the branch getter: "98765" with digit "0" reads "98765-0".
            // A value that already contains a hyphen is returned without adding the digit.
            get
            {

                var digitos = _numeroDaConta?.Trim().Split('-');

                if (digitos?.Length > 1)
                {
                    return _numeroDaConta;
                }
                else if (!string.IsNullOrEmpty(DigitoVerificadoDaConta))
                {
                    return _numeroDaConta + "-" + DigitoVerificadoDaConta;
                }
                return _numeroDaConta;
                    
            }
            set
            {
                _numeroDaConta = value;                
            }
        }

        /// <summary>
        /// Shares _numeroDaConta with NumeroDaConta but never appends the check digit, so it
        /// exposes the account number exactly as stored.
        /// </summary>
        [NotColumn]
        public string NumeroDaContaSap
        {
            get
            {
                return _numeroDaConta;
            }
            set
            {
                _numeroDaConta = value;
            }
        }

        [Column("AccountChk")]
        public string DigitoVerificadoDaConta { get; set; }
        [Column("AcctName")]
        public string NomeDaConta { get; set; }
        [Column("GLAccount")]
        public string ContaContabil { get; set; }
        [NotColumn]
        public string ContaContabilNome { get; set; }
        [Column("GLIntriAct")]
        public string ContaContabilProvisoria { get; set; }
        [Column("U_IB_Operacao")]
        public string Operacao { get; set; }
        [Column("AbsEntry")]
        public string ContaBancariaId { get; set; }
    }
}
