/*
 * Aggregates the result of one credit score query. Scalar fields such as points, class, risk and
 * messages sit next to lists of protests, debts, recent queries, addresses, partners, companies
 * and other detail records, plus a single DadosCadastro record. The class only holds data. The
 * constructor creates every list and DadosCadastro, so a freshly built instance can be filled or
 * enumerated without null checks.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScore
    {
        /// <summary>
        /// Every collection property and DadosCadastro is assigned here. Because the setters are
        /// public, callers can still replace any of them with null later.
        /// </summary>
        public AnaliseCreditoScore()
        {
            Protestos = new List<AnaliseCreditoScoreProtesto>();
            Debitos = new List<AnaliseCreditoScoreDebito>();
            UltimasConsultas = new List<AnaliseCreditoScoreConsulta>();
            Cnaes = new List<AnaliseCreditoScoreCnae>();
            Contatos = new List<AnaliseCreditoScoreContato>();
            Enderecos = new List<AnaliseCreditoScoreEndereco>();
            Socios = new List<AnaliseCreditoScoreSocio>();
            Empresas = new List<AnaliseCreditoScoreEmpresa>();
            HistoricosProfissional = new List<AnaliseCreditoScoreHistoricoProfissional>();
            EmpresasAntecessoras = new List<AnaliseCreditoScoreEmpresasAntecessoras>();
            FaturamentoPositivos = new List<AnaliseCreditoScoreFaturamentoPositivo>();
            Participacoes = new List<AnaliseCreditoParticipacoes>();
            Participantes = new List<AnaliseCreditoParticipantes>();
            HistoricoDePagamentos = new List<AnaliseCreditoHistoricoDePagamento>();
            DadosCadastro = new AnaliseCreditoScoreCadastro();
        }

        #region PROPERTIES

        public DateTime DataConsulta { get; set; }

        public string Produto { get; set; }

        public string Funcionalidade { get; set; }

        public int Pontos { get; set; }

        public string ParceiroCodigo { get; set; }

        public string ParceiroDocumento { get; set; }

        public string ParceiroNome { get; set; }

        public string Protocolo { get; set; }

        public string Classe { get; set; }

        /// <summary>
        /// Risco is typed as TipoRiscoCreditoEnum, while RiscoDescricao is a separate free string;
        /// nothing here keeps the two in step.
        /// </summary>
        public Enums.TipoRiscoCreditoEnum Risco { get; set; }

        public string Mensagem { get; set; }

        public decimal RendaPresumida { get; set; }

        public bool Acoes { get; set; }

        /// <summary>
        /// Nullable, so an unknown foundation date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DataFundacao { get; set; }

        /// <summary>
        /// Marks whether the subject is a person. DadosCadastro has separate person and company
        /// field groups, and this flag is not checked against which group is filled.
        /// </summary>
        public bool PessoaFisica { get; set; }

        public string RiscoDescricao { get; set; }

        public List<AnaliseCreditoScoreProtesto> Protestos { get; set; }

        public List<AnaliseCreditoScoreDebito> Debitos { get; set; }

        public List<AnaliseCreditoScoreConsulta> UltimasConsultas { get; set; }

        public AnaliseCreditoScoreCadastro DadosCadastro { get; set; }

        public List<AnaliseCreditoScoreCnae> Cnaes { get; set; }

        public List<AnaliseCreditoScoreContato> Contatos { get; set; }

        public List<AnaliseCreditoScoreEndereco> Enderecos { get; set; }

        public List<AnaliseCreditoScoreSocio> Socios { get; set; }

        public List<AnaliseCreditoScoreEmpresa> Empresas { get; set; }

        public List<AnaliseCreditoScoreHistoricoProfissional> HistoricosProfissional { get; set; }

        /// <summary>
        /// Plain text, with no parsing or validation in this class.
        /// </summary>
        public string JsonDeRetorno { get; set; }

        public List<AnaliseCreditoScoreEmpresasAntecessoras> EmpresasAntecessoras { get; set; }

        public List<AnaliseCreditoScoreFaturamentoPositivo> FaturamentoPositivos { get; set; }

        public decimal ScoreLimiteDeCredito { get; set; }

        public string MensagemLimiteDeCredito { get; set; }

        public List<AnaliseCreditoParticipacoes> Participacoes { get; set; }

        public List<AnaliseCreditoParticipantes> Participantes { get; set; }

        public List<AnaliseCreditoHistoricoDePagamento> HistoricoDePagamentos { get; set; }

        #endregion PROPERTIES
    }
}
