/*
 * Sets up the DevExpress grid view that lists DDA records on the payment administration form. A
 * fluent builder declares each Dda column with its caption, combo lookups from the form's
 * collections, number and date formats, editable cells, orange link arrows into SAP objects and
 * footer totals. Afterwards one column is given a link or removed depending on the payment
 * parameter, and a row highlight is added for records whose automatic linking failed. The lookup
 * collections and _parametroPagamento are read from form fields, so they should hold their values
 * before this runs.
 */
using DevExpress.XtraGrid;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System.Drawing;
using MeldeVel.Dominio.Pagamentos.DDAs;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Each call subscribes ViewDdaFocusedRowChanged again, so calling it more than once makes
        /// that handler run several times per focus change.
        /// </summary>
        private void FormatarListaDeDda()
        {
            // Columns appear in the order listed here. Contrato and Contrato Vínculo both resolve
            // codes through _dicionarioDeTodosOsContratos. Only Valor documento and Valor da Multa
            // are summed in the footer, shown with "{0:N2}", e.g. a total of 1234.5 shows two
            // decimals with culture-dependent separators. Only Cnpj da Empresa, Inscrição do
            // Parceiro, Documento and Código de barras get PermitirEdicao.
            viewDDA.DefinirColunasCom<Dda>().IncluirCampo(c => c.StatusId, "Status", false).ComoCombo(_status, c => c.Codigo, c => c.Descricao)
                    .IncluirCampo(c => c.ChaveBoleto, "Nº Pagamento", false)
                    .IncluirCampo(c => c.MensagemDaUltimaOcorrencia, "Ocorrências", false)
                    .IncluirCampo(c => c.CodigoDoContasAPagar, "Conta a pagar SAP", false).ComSetaLaranja(BoLinkedObject.lf_VendorPayment)
                    .IncluirCampo(c => c.EmpresaInscricao, "Cnpj da Empresa", false).PermitirEdicao()
                    .IncluirCampo(c => c.CompanyId, "Filial", false).ComoCombo(_filiais, c => c.Codigo, c => $"{c.Codigo} - {c.NomeDaEmpresa}")
                    .IncluirCampo(c => c.CodigoDoContrato, "Contrato", false).ComoCombo(_dicionarioDeTodosOsContratos, c => c.Codigo, c => c.DescricaoComContaEBanco)
                    .IncluirCampo(c => c.EmpresaCodigoBanco, "Nº Banco", false)
                    .IncluirCampo(c => c.CodigoParceiro, "Código do PN", false).ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
                    .IncluirCampo(c => c.CedenteNome, "Nome do Parceiro", false)
                    .IncluirCampo(c => c.CedenteNumeroInscricao, "Inscrição do Parceiro", false).PermitirEdicao()
                    .IncluirCampo(c => c.SacadorAvalistaNumeroInscricao, "Inscrição Beneficiário Final", false)
                    .IncluirCampo(c => c.ContratoVinculo, "Contrato Vínculo", false).ComoCombo(_dicionarioDeTodosOsContratos, c => c.Codigo, c => c.DescricaoComContaEBanco)
                    .IncluirCampo(c => c.SacadorAvalistaNome, "Beneficiário Final", false)
                    .IncluirCampo(c => c.NumeroTituloCobranca, "Documento", false).PermitirEdicao()
                    .IncluirCampo(c => c.EmissaoTitulo, "Data emissão", false)
                    .IncluirCampo(c => c.VencimentoTitulo, "Vencimento", false).ComoData()
                    .IncluirCampo(c => c.ValorNominalTitulo, "Valor documento", false).ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(c => c.CobrancaBancoCodigo, "Banco da Cobrança", false)
                    .IncluirCampo(c => c.CodigoDeBarras, "Código de barras", false).PermitirEdicao()
                    .IncluirCampo(c => c.DataLimitePagamento, "Dt Para Protesto", false).ComoData()
                    .IncluirCampo(c => c.CodigoDeProtesto, "Tipo de Protesto", false).ComoCombo(_tipoDeProtesto, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.DiasProtesto, "Dias Para Protesto", false)
                    .IncluirCampo(c => c.Codigo1Desconto, "Tipo do 1º Desconto", false).ComoCombo(_tipoDeDesconto, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.Data1Desconto, "Data 1º Desconto", false)
                    .IncluirCampo(c => c.Percentual1Desconto, "% 1º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.Valor1Desconto, "Valor 1º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.Codigo2Desconto, "Tipo do 2º Desconto", false).ComoCombo(_tipoDeDesconto, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.Data2Desconto, "Data 2º Desconto", false)
                    .IncluirCampo(c => c.Percentual2Desconto, "% 2º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.Valor2Desconto, "Valor 2º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.Codigo3Desconto, "Tipo do 3º Desconto", false).ComoCombo(_tipoDeDesconto, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.Data3Desconto, "Data 3º Desconto", false)
                    .IncluirCampo(c => c.Percentual3Desconto, "% 3º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.Valor3Desconto, "Valor 3º Desconto", false).ComoDecimal(2)
                    .IncluirCampo(c => c.CodigoMulta, "Tipo de Multa", false).ComoCombo(_tipoDeMulta, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.DataMulta, "Data da Multa", false)
                    .IncluirCampo(c => c.PercentualMulta, "% Multa", false).ComoDecimal(2)
                    .IncluirCampo(c => c.ValorDaMulta, "Valor da Multa", false).ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(c => c.CodigoJurosMora, "Tipo de Juros", false).ComoCombo(_tipoJuroMota, c => c.Key, c => c.Value)
                    .IncluirCampo(c => c.PercentualJuroMora, "% de Juros", false).ComoDecimal(2)
                    .IncluirCampo(c => c.JurosMora, "Valor de Juros", false).ComoDecimal(2)
                    .IncluirCampo(c => c.NomeDoArquivo, "Arquivo de Origem", false)
                    .IncluirCampo(c => c.DataDoArquivo, "Data do Arquivo", false).ComoDataHora()
                    .IncluirCampo(c => c.UsuarioDoProcesso, "Usuário do Processo", false)
                    .IncluirCampo(c => c.DataDoProcesso, "Data do Processo", false).ComoDataHora()
                    .IncluirCampo(c => c.MotivoDeCancelamento, "Motivo do Cancelamento", false)
                    .IncluirCampo(c => c.VinculoAutomaticoServico, "Vínculo Automático Serviço", false).ComoBooleano()
                    .IncluirCampo(c => c.LogVinculo, "Log", false)
                    .IncluirCampo(c => c.ErroVinculoAutomatico, "Erro Vínculo Automático", false).ComoBooleano()
                .MultiSelecaoComCheckBox()
                .ExibirRodape();

            // Adds the row-number display and the export menu once the columns exist.
            viewDDA.ImprimirNumeroDeLinhas();
            viewDDA.CreateMenuExport();
            // Detail expand buttons are hidden in the list.
            viewDDA.OptionsView.ShowDetailButtons = false;

            // Subscribed after the columns are built, so the handler can read any of the columns
            // declared above.
            viewDDA.FocusedRowChanged += ViewDdaFocusedRowChanged;

            // The later steps look columns up by their field-name strings, so renaming ChaveBoleto
            // or CodigoDoContasAPagar on Dda also requires changing these literals.
            if (_parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap == false)
            {
                // When the SAP bill-of-exchange feature is in use, the payment key column becomes
                // an orange-arrow link to that object.
                viewDDA.Columns["ChaveBoleto"].ComoSetaLaranja(BoLinkedObject.lf_BillOfExchange);
            }
            else
            {
                // Otherwise the Conta a pagar SAP column, declared above with its own link, is
                // dropped from the view entirely.
                viewDDA.Columns.Remove(viewDDA.Columns["CodigoDoContasAPagar"]);
            }

            // Compares ErroVinculoAutomatico against 1, and the final true applies the style to
            // the whole row rather than just that cell, so the entire record is painted red.
            var linhaErro = new StyleFormatCondition(FormatConditionEnum.Equal, viewDDA.Columns["ErroVinculoAutomatico"], 1, 1, 1, true)
            {
                Appearance =
                     {
                BackColor = Color.Red
                    }
            };

            // Registered after the column lookups above, since the condition holds a reference to
            // the ErroVinculoAutomatico column object.
            viewDDA.FormatConditions.Add(linhaErro);
        }
    }
}
