/*
 * Maps one stored credit consultation to a LinqToDB table. The scalar answer fields are columns,
 * and every detail list is [NotColumn]. The score service fills those lists in memory when it
 * stores a fresh answer, and each detail row carries this Codigo as its ScoreCodigo.
 */
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// One consultation of a partner at a credit bureau: the score, risk and limit it gave. The
    /// details (registration, protests, debts, partners...) are not mapped; the service loads them
    /// by ScoreCodigo.
    /// </summary>
    [Table("IV_IB_AdministracaoCreditoScore")]
    public class AdministracaoCreditoScore
    {
        /// <summary>
        /// Identity column; the service sets it from the value Incluir returns, before it stores
        /// any detail row.
        /// </summary>
        [Column(IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Usuario { get; set; }
        [Column] public int ConvenioId { get; set; }
        [Column] public int EntidadeId { get; set; }
        /// <summary>
        /// Empty when the answer brought no partner code; CadastarParceiroNoSap later fills it from
        /// the partner found by ParceiroDocumento and updates the row.
        /// </summary>
        [Column] public string ParceiroCodigo { get; set; }
        [Column] public string ParceiroNome { get; set; }
        [Column] public string ParceiroDocumento { get; set; }
        [Column] public DateTime? DataFundacao { get; set; }
        [Column] public bool PessoaFisica { get; set; }
        [Column] public DateTime DataConsulta { get; set; }
        [Column] public string Produto { get; set; }
        [Column] public string Funcionalidade { get; set; }
        [Column] public int ScorePontos { get; set; }
        [Column] public string Protocolo { get; set; }
        [Column] public string Classe { get; set; }
        /// <summary>
        /// Holds the int value of the answer's risk enum.
        /// </summary>
        [Column] public int TipoRiscoCredito { get; set; }
        [Column] public string RiscoCreditoDescricao { get; set; }
        [Column] public string Observacoes { get; set; }
        [Column] public decimal RendaPresumida { get; set; }
        [Column] public bool Acoes { get; set; }
        /// <summary>
        /// Limit and message are copied as they came in the answer.
        /// </summary>
        [Column] public decimal ScoreLimiteDeCredito { get; set; }
        [Column] public string MensagemLimiteDeCredito { get; set; }
        /// <summary>
        /// The bureau's answer as it came, kept for the screen.
        /// </summary>
        [Column] public string JsonDeRetorno { get; set; }

        /// <summary>
        /// Stays null when the answer had no registration data, so readers must allow for null
        /// here.
        /// </summary>
        [NotColumn] public AdministracaoCreditoScoreCadastro Cadastro { get; set; }
        /// <summary>
        /// The lists start empty rather than null, so they can be enumerated on any instance; in
        /// the code here only Salvar fills them.
        /// </summary>
        [NotColumn] public List<AdministracaoCreditoScoreProtesto> Protestos { get; set; } = new List<AdministracaoCreditoScoreProtesto>();
        [NotColumn] public List<AdministracaoCreditoScoreDebito> Debitos { get; set; } = new List<AdministracaoCreditoScoreDebito>();
        [NotColumn] public List<AdministracaoCreditoScoreAtividade> Atividades { get; set; } = new List<AdministracaoCreditoScoreAtividade>();
        [NotColumn] public List<AdministracaoCreditoScoreContato> Contatos { get; set; } = new List<AdministracaoCreditoScoreContato>();
        [NotColumn] public List<AdministracaoCreditoScoreEmpresa> Empresas { get; set; } = new List<AdministracaoCreditoScoreEmpresa>();
        [NotColumn] public List<AdministracaoCreditoScoreEndereco> Enderecos { get; set; } = new List<AdministracaoCreditoScoreEndereco>();
        [NotColumn] public List<AdministracaoCreditoScoreSocio> Socios { get; set; } = new List<AdministracaoCreditoScoreSocio>();
        [NotColumn] public List<AdministracaoCreditoScoreUltimaConsulta> UltimasConsultas { get; set; } = new List<AdministracaoCreditoScoreUltimaConsulta>();
        [NotColumn] public List<AdministracaoCreditoScoreEmpresasAntecessora> EmpresasAntecessoras { get; set; } = new List<AdministracaoCreditoScoreEmpresasAntecessora>();
        [NotColumn] public List<AdministracaoCreditoScoreFaturamentoPositivo> FaturamentoPositivo { get; set; } = new List<AdministracaoCreditoScoreFaturamentoPositivo>();
        /// <summary>
        /// Participations and participants are stored with the score but have no list on it; they
        /// are read through the service by score code.
        /// </summary>
        [NotColumn] public List<AdministracaoCreditoScoreHistoricoDePagamento> HistoricoDePagamento { get; set; } = new List<AdministracaoCreditoScoreHistoricoDePagamento>();
    }
}
