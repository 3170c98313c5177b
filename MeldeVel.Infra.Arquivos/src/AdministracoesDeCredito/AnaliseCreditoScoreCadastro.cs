/*
 * Registration data for the analysed subject, with one group of fields for a company and another
 * for a person. Both groups live on the same object, and nothing here enforces that only one is
 * used. Dates are nullable so unknown values stay null, while Idade and QuantidadeFuncionarios
 * default to zero.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreCadastro
    {
        #region Pessoa Juridica

        public string NaturezaJuridica { get; set; }
        public string Site { get; set; }
        public bool Rejeitar { get; set; }
        public string NomeFantasia { get; set; }
        public int QuantidadeFuncionarios { get; set; }
        public string PorteEmpresa { get; set; }
        public string SituacaoCadastral { get; set; }
        public DateTime? DataSituacaoCadastral { get; set; }
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public DateTime? DataAbertura { get; set; }
        #endregion Pessoa Juridica

        #region Pessoa Fisica

        public string Cpf { get; set; }
        public string Nome { get; set; }
        public string Sexo { get; set; }
        public DateTime? DataNascimento { get; set; }
        /// <summary>
        /// Idade is stored independently and is not derived from DataNascimento here.
        /// </summary>
        public int Idade { get; set; }
        public bool ObitoProvavel { get; set; }
        public string Signo { get; set; }
        public string Rg { get; set; }
        public string UfRg { get; set; }
        public string NomeMae { get; set; }
        public string CpfMae { get; set; }
        public DateTime? DataNascimentoMae { get; set; }
        public bool Ppe { get; set; }
        #endregion Pessoa Fisica
    }
}
