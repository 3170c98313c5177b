namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// Contact person of a business partner (table OCPR, mapped by its repository).
    /// </summary>
    public class ParceiroContato
    {
        public int Codigo { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string CodigoDoTipoDeParceiro { get; set; }
        public string Nome { get; set; }
        public string PrimeiroNome { get; set; }
        public string SegundoNome { get; set; }
        public string SobrenomeNome { get; set; }

        /// <summary>
        /// First, middle and last names joined by single spaces, skipping the empty ones; the
        /// contact's Nome when all three are empty.
        /// </summary>
        public string NomeDoContato
        {
            get
            {
                var nome = string.Join(" ", new[] { PrimeiroNome, SegundoNome, SobrenomeNome }
                    .Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()));
                return string.IsNullOrEmpty(nome) ? Nome : nome;
            }
        }

        public string CnpjCpfAutorizado { get; set; }
        public bool BeneficiarioPagamento { get; set; }
        public string Email { get; set; }
        public string Telefone1 { get; set; }
        public string Telefone2 { get; set; }
        public string Celular { get; set; }
    }
}
