/*
 * Shows one slip's history in a read-only grid beside a close button, built entirely in the
 * constructor. The caption comes from the slip, the columns are declared in display order, and the
 * history rows are fetched once by the slip's Codigo and bound last. Status and situation are
 * stored as numeric codes, and each is shown through a combo that maps the code to a description.
 * Nothing reloads the grid after construction, so later changes need a new window.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// The history of one slip: each status change, message, send and online request with the
    /// JSON sent and received, newest last as stored. The list of slips hands on all its services;
    /// this window reads the history and the names of the statuses and situations.
    /// </summary>
    public class FormBoletoCobrancaHistorico : Nampula.UI.Form
    {
        public FormBoletoCobrancaHistorico(ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil,
                                           IPermissao permissao,
                                           IServicoDeContratoBancario servicoDeContratoBancario,
                                           IServicoDeEmpresaLocal servicoDeEmpresaLocal,
                                           ITodosOsEnumeradores todosOsEnumeradores,
                                           IServicoDeArquivoCobranca servicoDeArquivoCobranca,
                                           IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
                                           ITodosOsContratoBancarioLayoutCustomizado todosOsContratoBancarioLayoutCustomizado,
                                           IServicoDeContaCorrente servicoDeContaCorrente,
                                           ITodosOsCorrespondenteBancario todosOsCorrespondenteBancario,
                                           IServicoCustodiaCheque servicoCustodiaCheque,
                                           IServicoApiDeRegistroDeBoletoOnline servicoApiDeRegistroDeBoletoOnline,
                                           ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
                                           ITodasListaDeSelecao<FormaDePagamento> todasListaDeSelecaoFormaDePagamento,
                                           ITodasListaDeSelecao<EmpresaLocal> todasListaDeSelecaoEmpresaLocal,
                                           ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
                                           IServicoVanOnlineApi servicoVanOnlineApi,
                                           ITodasListaDeSelecao<SboItem> todasListaDeSelecaoSboItem,
                                           IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
                                           IServicoDeRemessaDeCobranca servicoDeRemessaDeCobranca,
                                           IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
                                           IServicoWebHook servicoWebHook,
                                           IEmpresaLocalLogada empresaLocalLogada,
                                           ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
                                           ITodosOsBoletoDeCobrancaHistorico todosOsBoletoDeCobrancaHistorico,
                                           BoletoDeCobranca boletoDeCobranca)
        {
            // The caption joins the slip's Codigo and NossoNumero; for example, code 15 with
            // number 000123 reads "Histórico do Boleto 15 - 000123".
            Text = $"Histórico do Boleto {boletoDeCobranca.Codigo} - {boletoDeCobranca.NossoNumero}";
            Size = new Size(1000, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            // Turning off editing makes every cell read-only, including the long JSON columns, so
            // the window can never change a history row.
            view.OptionsBehavior.Editable = false;
            // The Status combo keys each entry by the enum ID cast to int, and Situacao keys by
            // the situation's Id, so the stored history values must be those same codes for a
            // description to appear.
            view.DefinirColunasCom<BoletoDeCobrancaHistorico>()
                .IncluirCampo(h => h.Data, "Data").ComoDataHora()
                .IncluirCampo(h => h.Status, "Status").ComoCombo(todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>(), e => (int) e.ID, e => e.Description)
                .IncluirCampo(h => h.Situacao, "Situação").ComoCombo(todasAsBoletoDeCobrancaSituacao.ObterTodos(), e => e.Id, e => e.Descricao)
                .IncluirCampo(h => h.Mensagem, "Mensagem")
                .IncluirCampo(h => h.Obervacao, "Observação")
                .IncluirCampo(h => h.Usuario, "Usuário")
                .IncluirCampo(h => h.DataDeEnvio, "Data de Envio").ComoDataHora()
                .IncluirCampo(h => h.OcorrenciaBanco, "Ocorrência do Banco")
                .IncluirCampo(h => h.JsonEnviadoNaApi, "JSON Enviado")
                .IncluirCampo(h => h.JsonRetornoApi, "JSON de Retorno");
            // A button with a DialogResult closes the window when it is shown modally, so no click
            // handler is needed.
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // The grid is added before the button because WinForms docks controls from the last
            // added back to the first: the bottom-docked button takes its strip first and the Fill
            // grid gets the rest.
            Controls.Add(grid);
            Controls.Add(fechar);
            // Setting CancelButton lets the Esc key close the window through the same button.
            CancelButton = fechar;
            // The rows are bound after the columns exist, so the grid uses the declared columns
            // and combos.
            grid.DataSource = todosOsBoletoDeCobrancaHistorico.ObterTodosPor(boletoDeCobranca.Codigo);
        }
    }
}
