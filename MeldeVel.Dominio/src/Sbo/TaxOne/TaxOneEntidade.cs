namespace MeldeVel.Dominio.Sbo.TaxOne
{
    /// <summary>
    /// Classe contendo as informações da EntidadesEmpresariais
    /// </summary>
    public class TaxOneEntidade
    {
        /// <summary>
        /// Código da entidade
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Razão Social
        /// </summary>
        public string RazaoSocial { get; set; }

        /// <summary>
        /// Nome Fantasia
        /// </summary>
        public string NomeFantasia { get; set; }

        /// <summary>
        /// CNPJ
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// Inscrição Estadual
        /// </summary>
        public string InscricaoEstadual { get; set; }

        /// <summary>
        /// Inscrição Municipal
        /// </summary>
        public string InscricaoMunicipal { get; set; }

        /// <summary>
        /// Código do Banco de Dados
        /// </summary>
        public string EmpresaDb { get; set; }

        /// <summary>
        /// Indica se é Matriz ou não. 
        /// </summary>
        public int Matriz { get; set; }

        /// <summary>
        /// Projeto que o cliente usa
        /// </summary>
        public string Projeto { get; set; }
    }
}
