/*
 * Root model of a credit score report. It combines a header, a registration block and a credit
 * limit block with fifteen lists of detail rows. Among those lists are protests, debts, partners,
 * addresses, recent inquiries, predecessor companies, chart data and payment punctuality. The row
 * types seen here (Cadastro, Debito, Protesto) each carry a ScoreCodigo field.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// One credit score as the score report (RelatorioScore.frx) prints it. Every list starts
    /// empty and the blocks that may be missing (Cadastro, LimiteCredito) stay null.
    /// </summary>
    public class RelatorioScore
    {
        /// <summary>
        /// Every list is created here, so code that fills the report can call Add, and code that
        /// reads it can iterate, without a null check. This holds only while no setter replaces a
        /// list with null.
        /// </summary>
        public RelatorioScore()
        {
            DadosGraficos = new List<DadosGraficos>();
            Protestos = new List<RelatorioScoreProtesto>();
            Debitos = new List<RelatorioScoreDebito>();
            Atividades = new List<RelatorioScoreAtividade>();
            Contatos = new List<RelatorioScoreContato>();
            Empresas = new List<RelatorioScoreEmpresa>();
            Enderecos = new List<RelatorioScoreEndereco>();
            Socios = new List<RelatorioScoreSocio>();
            UltimasConsultas = new List<RelatorioScoreUltimasConsulta>();
            EmpresasAntecessoras = new List<RelatorioScoreEmpresasAntecessora>();
            FaturamentoPositivo = new List<RelatorioScoreFaturamentoPositivo>();
            CompromissosAtivos = new List<RelatorioScoreCompromissosAtivos>();
            ContratosAtivos = new List<RelatorioScoreContratosAtivos>();
            PontualidadePagamentos = new List<RelatorioScorePontualidadePagamentos>();
            VencimentosAbertos = new List<RelatorioScoreVencimentosAbertos>();
        }

        /// <summary>
        /// The constructor does not set Cabecalho either, so it is null until assigned.
        /// </summary>
        public RelatorioScoreCabecalho Cabecalho { get; set; }
        public RelatorioScoreCadastro Cadastro { get; set; }
        public RelatorioScoreLimiteCredito LimiteCredito { get; set; }
        public List<DadosGraficos> DadosGraficos { get; set; }
        public List<RelatorioScoreProtesto> Protestos { get; set; }
        public List<RelatorioScoreDebito> Debitos { get; set; }
        public List<RelatorioScoreAtividade> Atividades { get; set; }
        public List<RelatorioScoreContato> Contatos { get; set; }
        public List<RelatorioScoreEmpresa> Empresas { get; set; }
        public List<RelatorioScoreEndereco> Enderecos { get; set; }
        public List<RelatorioScoreSocio> Socios { get; set; }
        public List<RelatorioScoreUltimasConsulta> UltimasConsultas { get; set; }
        public List<RelatorioScoreEmpresasAntecessora> EmpresasAntecessoras { get; set; }
        public List<RelatorioScoreFaturamentoPositivo> FaturamentoPositivo { get; set; }
        public List<RelatorioScoreCompromissosAtivos> CompromissosAtivos { get; set; }
        public List<RelatorioScoreContratosAtivos> ContratosAtivos { get; set; }
        public List<RelatorioScorePontualidadePagamentos> PontualidadePagamentos { get; set; }
        public List<RelatorioScoreVencimentosAbertos> VencimentosAbertos { get; set; }
    }
}
