/*
 * Sets up the columns of six score grids on the credit administration form: debts, registration
 * data, activities, company roles, partners and addresses. Each grid is bound to its own domain
 * type through a fluent column builder. Each Formatar method follows the same path: it declares
 * columns in display order with captions and optional date or decimal formats, turns on the footer
 * with a count summary keyed to a field name in five of the six grids, then calls
 * PreencherMenuDeImportacao on the view. All steps sit inside a try block, so a failure shows as a
 * short error message on the SAP status bar and is not passed to the caller. Each method touches
 * only its own view field, so they do not depend on each other's order.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores
{
    public partial class FormAdministracaoDeCreditoScores : Nampula.UI.Form
    {
        #region Grids

        /// <summary>
        /// Builds the debt grid from AdministracaoCreditoScoreDebito. Valor is the only column with
        /// two decimals and a footer total. The sum uses "{0:N2}", so rows of 10.5 and 4.25 show
        /// 14.75, with group separators for larger values such as 1,234.50.
        /// </summary>
        private void FormatarGridDebito()
        {
            try
            {
                // ComoData, ComoDecimal and the footer calls are each chained right after the
                // IncluirCampo they belong to, so moving one of them in the chain moves the format
                // to a different column.
                viewDebitoScore.DefinirColunasCom<AdministracaoCreditoScoreDebito>()
                    .IncluirCampo(p => p.Contrato, "Contrato")
                    .IncluirCampo(p => p.TipoDebito, "Tipo")
                    .IncluirCampo(p => p.Valor, "Valor")
                    .ComoDecimal(2)
                    .ExibirRodape()
                    .SomarNoRodape("{0:N2}")
                    .IncluirCampo(p => p.DataInclusao, "Data da Inclusão")
                    .ComoData()
                    .IncluirCampo(p => p.DataVencimento, "Data do Vencimento")
                    .ComoData()
                    .IncluirCampo(p => p.Cidade, "Cidade")
                    .IncluirCampo(p => p.Uf, "UF")
                    .IncluirCampo(p => p.Credor, "Credor");

                // The count summary is keyed by the string "Contrato", which matches the property
                // bound by IncluirCampo above. If that property is renamed, this literal must be
                // changed by hand.
                viewDebitoScore.OptionsView.ShowFooter = true;
                AddCountSummary(viewDebitoScore, "Contrato");
                PreencherMenuDeImportacao(viewDebitoScore);
            }
            catch (Exception ex)
            {
                // If the column chain throws, the footer, count summary and import menu lines are
                // skipped. The user only gets a short-lived status bar message and the grid stays
                // partly configured.
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message,
                    Nampula.UI.BoMessageTime.bmt_Short,
                    Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Builds the registration grid from AdministracaoCreditoScoreCadastro. Unlike the other
        /// grids, it sets no footer and no count summary, only the columns and the import menu.
        /// </summary>
        private void FormatarGridCadastro()
        {
            try
            {
                // The three date fields are the only formatted columns here; Idade and
                // QuantidadeFuncionarios get no numeric format.
                viewCadastroScore.DefinirColunasCom<AdministracaoCreditoScoreCadastro>()
                    .IncluirCampo(p => p.NomeFantasia, "Nome Fantasia")
                    .IncluirCampo(p => p.DataNascimento, "Data Abertura / Nascimento")
                    .ComoData()
                    .IncluirCampo(p => p.Idade, "Idade Empresa")
                    .IncluirCampo(p => p.Sexo, "Sexo")
                    .IncluirCampo(p => p.ObitoProvavel, "Óbito Provável")
                    .IncluirCampo(p => p.Rg, "RG")
                    .IncluirCampo(p => p.UfRg, "UF RG")
                    .IncluirCampo(p => p.SituacaoCadastral, "Situação Cadastral")
                    .IncluirCampo(p => p.DataSituacaoCadastral, "Data Situação Cadastral")
                    .ComoData()
                    .IncluirCampo(p => p.PorteEmpresa, "Porte Empresa")
                    .IncluirCampo(p => p.NaturezaJuridica, "Natureza Jurídica")
                    .IncluirCampo(p => p.Site, "Site")
                    .IncluirCampo(p => p.QuantidadeFuncionarios, "Qtd Funcionários")
                    .IncluirCampo(p => p.NomeMae, "Nome da Mãe")
                    .IncluirCampo(p => p.CpfMae, "CPF da Mãe");

                // Runs only when every column above was added without an exception.
                PreencherMenuDeImportacao(viewCadastroScore);
            }
            catch (Exception ex)
            {
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Short, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Builds the activity grid with four unformatted columns from
        /// AdministracaoCreditoScoreAtividade.
        /// </summary>
        private void FormatarGridAtividade()
        {
            try
            {
                viewAtividadeScore.DefinirColunasCom<AdministracaoCreditoScoreAtividade>()
                                .IncluirCampo(p => p.Principal, "Principal")
                                .IncluirCampo(p => p.Cnae, "CNAE")
                                .IncluirCampo(p => p.Descricao, "Descrição")
                                .IncluirCampo(p => p.Grupo, "Grupo");

                viewAtividadeScore.OptionsView.ShowFooter = true;
                // The count is keyed to "Principal", the first column bound above.
                AddCountSummary(viewAtividadeScore, "Principal");
                PreencherMenuDeImportacao(viewAtividadeScore);
            }
            catch (Exception ex)
            {
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message,
                    Nampula.UI.BoMessageTime.bmt_Short,
                    Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Builds the company roles grid. Entry date and the mandate start and end dates are shown
        /// as dates.
        /// </summary>
        private void FormatarGridEmpresa()
        {
            try
            {
                viewEmpresaScore.DefinirColunasCom<AdministracaoCreditoScoreEmpresa>()
                                .IncluirCampo(p => p.RazaoSocial, "Razão Social")
                                .IncluirCampo(p => p.Cargo, "Cargo")
                                .IncluirCampo(p => p.Cnpj, "CNPJ / CPF")
                                .IncluirCampo(p => p.DataEntrada, "Data de Entrada")
                                .ComoData()
                                .IncluirCampo(p => p.Nacionalidade, "Nacionalidade")
                                .IncluirCampo(p => p.EstadoCivil, "Estado civil")
                                .IncluirCampo(p => p.DataInicioMandato, "Data  inicio do mandato")
                                .ComoData()
                                .IncluirCampo(p => p.DataFimMandato, "Data fim do mandato")
                                .ComoData();

                viewEmpresaScore.OptionsView.ShowFooter = true;
                // "RazaoSocial" must match the property name of the first column, not its caption
                // "Razão Social".
                AddCountSummary(viewEmpresaScore, "RazaoSocial");
                PreencherMenuDeImportacao(viewEmpresaScore);
            }
            catch (Exception ex)
            {
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message,
                    Nampula.UI.BoMessageTime.bmt_Short,
                    Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Builds the partner grid. The two capital percentage columns are shown with two decimals.
        /// </summary>
        private void FormatarGridSocio()
        {
            try
            {
                viewSocioScore.DefinirColunasCom<AdministracaoCreditoScoreSocio>()
                                .IncluirCampo(p => p.NomeOuRazaoSocial, "Nome ou Razão Social")
                                .IncluirCampo(p => p.Documento, "Documento")
                                .IncluirCampo(p => p.DataEntrada, "Data Entrada")
                                .ComoData()
                                .IncluirCampo(p => p.Nacionalidade, "Nacionalidade")
                                .ComoData()
                                .IncluirCampo(p => p.CapitalVotante, "Porcentagem de capital votante")
                                .ComoDecimal(2)
                                .IncluirCampo(p => p.CapitalTotal, "Porcentagem de capital total")
                                .ComoDecimal(2)
                                .IncluirCampo(p => p.Telefone, "Telefone");

                viewSocioScore.OptionsView.ShowFooter = true;
                // The count uses the property name "NomeOuRazaoSocial" rather than the caption
                // shown to the user.
                AddCountSummary(viewSocioScore, "NomeOuRazaoSocial");
                PreencherMenuDeImportacao(viewSocioScore);
            }
            catch (Exception ex)
            {
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message,
                    Nampula.UI.BoMessageTime.bmt_Short,
                    Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Builds the address grid with eleven columns from AdministracaoCreditoScoreEndereco. None
        /// of them get a date or decimal format, including Latitude and Longitude.
        /// </summary>
        private void FormatarGridEndereco()
        {
            try
            {
                viewEnderecoScore.DefinirColunasCom<AdministracaoCreditoScoreEndereco>()
                    .IncluirCampo(p => p.Logradouro, "Logradouro")
                    .IncluirCampo(p => p.TipoLogradouro, "Tipo Logradouro")
                    .IncluirCampo(p => p.Numero, "Número")
                    .IncluirCampo(p => p.Complemento, "Complemento")
                    .IncluirCampo(p => p.Bairro, "Bairro")
                    .IncluirCampo(p => p.Cidade, "Cidade")
                    .IncluirCampo(p => p.Uf, "UF")
                    .IncluirCampo(p => p.Cep, "CEP")
                    .IncluirCampo(p => p.Latitude, "Latitude")
                    .IncluirCampo(p => p.Longitude, "Longitude")
                    .IncluirCampo(p => p.Responsavel, "Responsável");

                viewEnderecoScore.OptionsView.ShowFooter = true;
                // The count is keyed to "Logradouro", the first column bound above.
                AddCountSummary(viewEnderecoScore, "Logradouro");
                PreencherMenuDeImportacao(viewEnderecoScore);
            }
            catch (Exception ex)
            {
                // Uses the same status bar error handling as the other grids, so a failure here
                // leaves the earlier grids unaffected.
                Nampula.UI.ApplicationSAP.GetInstance().StatusBar(ex.Message,
                    Nampula.UI.BoMessageTime.bmt_Short,
                    Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        #endregion
    }
}
