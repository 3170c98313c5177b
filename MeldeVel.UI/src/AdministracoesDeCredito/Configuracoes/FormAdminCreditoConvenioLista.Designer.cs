using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.AdministracoesDeCredito.Configuracoes
{
    public partial class FormAdminCreditoConvenioLista : Nampula.UI.Form
    {

        private System.ComponentModel.IContainer components = null;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdminCreditoConvenioLista));
            this.grdAdminCredito = new Nampula.UI.DataGrid();
            this.viewAdminCredito = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdOK = new Nampula.UI.Button();
            this.cmdAdd = new Nampula.UI.Button();
            this.cmdEditar = new Nampula.UI.Button();
            this.cmdRemove = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdAdminCredito)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAdminCredito)).BeginInit();
            this.SuspendLayout();
            // 
            // grdAdminCredito
            // 
            resources.ApplyResources(this.grdAdminCredito, "grdAdminCredito");
            this.grdAdminCredito.DontSavePosition = false;
            this.grdAdminCredito.MainView = this.viewAdminCredito;
            this.grdAdminCredito.Name = "grdAdminCredito";
            this.grdAdminCredito.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewAdminCredito});
            // 
            // viewAdminCredito
            // 
            this.viewAdminCredito.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdminCredito.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.viewAdminCredito.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdminCredito.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdminCredito.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdminCredito.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdminCredito.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(231)))), ((int)(((byte)(156)))));
            this.viewAdminCredito.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.viewAdminCredito.GridControl = this.grdAdminCredito;
            this.viewAdminCredito.Name = "viewAdminCredito";
            this.viewAdminCredito.OptionsDetail.EnableMasterViewMode = false;
            this.viewAdminCredito.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewAdminCredito.OptionsView.ColumnAutoWidth = false;
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdEditar
            // 
            resources.ApplyResources(this.cmdEditar, "cmdEditar");
            this.cmdEditar.Name = "cmdEditar";
            this.cmdEditar.Click += new System.EventHandler(this.cmdEditar_Click);
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemover_Click);
            // 
            // FormAdminCreditoConvenioLista
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cmdEditar);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.grdAdminCredito);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormAdminCreditoConvenioLista";
            ((System.ComponentModel.ISupportInitialize)(this.grdAdminCredito)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAdminCredito)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Nampula.UI.DataGrid grdAdminCredito;
        private DevExpress.XtraGrid.Views.Grid.GridView viewAdminCredito;
        private Nampula.UI.Button cmdOK;
        private Nampula.UI.Button cmdAdd;
        private Nampula.UI.Button cmdEditar;
        private Nampula.UI.Button cmdRemove;
    }
}

// ==================================================

namespace MeldeVel.UI.AdministracoesDeCredito.Configuracoes
{
    partial class FormAdminCreditoConvenioLista
    {
        private const int ValorZero = 0;

        private readonly MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.IServicoDeConvenioAdminCredito _servicoConvenioAdminCredito;
        private readonly MeldeVel.Dominio.AdministracoesDeCredito.Scores.IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;
        private readonly MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos.ITodasAsSerieDoParceiroDeNegocio _todasAsSerieDoParceiroDeNegocio;
        private readonly MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
        private readonly MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts.IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrenteAdminCredito;
        private readonly MeldeVel.Dominio.AdministracoesDeCredito.Remessas.IServicoAdminCreditoRemessa _servicoAdminCreditoRemessa;
        private readonly MeldeVel.Dominio.ParametroGerais.Certificados.IServicoCertificado _servicoCertificado;
        private readonly MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts.IServicoAdminCreditoLayout _servicoAdminCreditoLayout;

        private List<MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito> _convenioAdminCredito;
        private readonly List<MeldeVel.Dominio.Comum.Enumeradores.BaseParaEnumerador<MeldeVel.Dominio.AdministracoesDeCredito.Enums.EntidadeAdminEnum>> _entidadeCredito;
        private readonly MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao _permissao;
        private readonly MeldeVel.Dominio.Comum.Enumeradores.ITodosOsEnumeradores _todosOsEnumeradores;


        public FormAdminCreditoConvenioLista(
            MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao permissao,

            MeldeVel.Dominio.Comum.Enumeradores.ITodosOsEnumeradores todosOsEnumeradores,

            MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.IServicoDeConvenioAdminCredito servicoConvenioAdminCredito,
            MeldeVel.Dominio.AdministracoesDeCredito.Scores.IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore,
            MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos.ITodasAsSerieDoParceiroDeNegocio todasAsSerieDoParceiroDeNegocio,
            MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
            MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts.IServicoDeContaCorrenteAdminCredito servicoDeContaCorrenteAdminCredito,
            MeldeVel.Dominio.AdministracoesDeCredito.Remessas.IServicoAdminCreditoRemessa servicoAdminCreditoRemessa,
            MeldeVel.Dominio.ParametroGerais.Certificados.IServicoCertificado servicoCertificado,
            MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts.IServicoAdminCreditoLayout servicoAdminCreditoLayout
            )
        {
            InitializeComponent();

            _permissao = permissao;

            _todosOsEnumeradores = todosOsEnumeradores;

            _servicoConvenioAdminCredito = servicoConvenioAdminCredito;
            _servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;
            _todasAsSerieDoParceiroDeNegocio = todasAsSerieDoParceiroDeNegocio;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _servicoDeContaCorrenteAdminCredito = servicoDeContaCorrenteAdminCredito;
            _servicoAdminCreditoRemessa = servicoAdminCreditoRemessa;
            _servicoCertificado = servicoCertificado;
            _servicoAdminCreditoLayout = servicoAdminCreditoLayout;

            _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenio, MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.SomenteLeitura);

            _entidadeCredito = _todosOsEnumeradores.ObterTodos<MeldeVel.Dominio.AdministracoesDeCredito.Enums.EntidadeAdminEnum>();

            FormatarControles();
            PreencherControles();
        }

        private void PreencherControles()
        {
            _convenioAdminCredito = _servicoConvenioAdminCredito.ObterTodos();
            grdAdminCredito.DataSource = _convenioAdminCredito;
            viewAdminCredito.BestFitColumns();
        }

        private void FormatarControles()
        {
            viewAdminCredito
                .DefinirColunasCom<MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito>()
                .IncluirCampo(c => c.Codigo, "Código", false)
                .IncluirCampo(c => c.EntidadeEnum, "Convênio", false).ComoCombo(_entidadeCredito, c => c.ID, c => c.Description)
                .IncluirCampo(c => c.Descricao, "Descrição", false)
                   .IncluirCampo(c => c.Inativo, "Inativo", false)
                .IncluirCampo(c => c.DataInativacao, "Data Inativação", false);

            this.viewAdminCredito.CustomDrawCell += this.ViewAdminCredito_CustomDrawCell;
        }

        #region Eventos 

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenioNovo, MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.SomenteLeitura);


                var convenioSelecionado = _servicoConvenioAdminCredito.NovoConvenio();

                if (new FormAdminCreditoConvenio(
                    _servicoAdministracaoCreditoScore,
                    _todasAsSerieDoParceiroDeNegocio,
                    _permissao,
                    _servicoDeConvenioAdminCredito,
                    _servicoDeContaCorrenteAdminCredito,
                    _servicoAdminCreditoRemessa,
                    _todosOsEnumeradores,
                    _servicoCertificado,
                    _servicoAdminCreditoLayout,
                    convenioSelecionado).ShowDialog(this) != DialogResult.OK) return;

                PreencherControles();
                viewAdminCredito.FocusedRowHandle = _convenioAdminCredito.Count - 1;

                ShowSucessfullMessage();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdEditar_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenioAtualizar, MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.SomenteLeitura);


                var convenioSelecionado = ObterConvenioSelecionado();
                if (convenioSelecionado == null) return;

                if (new FormAdminCreditoConvenio(
                    _servicoAdministracaoCreditoScore,
                    _todasAsSerieDoParceiroDeNegocio,
                    _permissao,
                    _servicoDeConvenioAdminCredito,
                    _servicoDeContaCorrenteAdminCredito,
                    _servicoAdminCreditoRemessa,
                    _todosOsEnumeradores,
                    _servicoCertificado,
                    _servicoAdminCreditoLayout,
                    convenioSelecionado).ShowDialog(this) != DialogResult.OK) return;

                PreencherControles();

                ShowSucessfullMessage();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdRemover_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenioRemover, MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.SomenteLeitura);


                var dResult = MessageBox("Deseja excluir permanentimente os Convenios selecionados?", MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question);
                if (dResult != DialogResult.Yes) return;

                var convenioSelecionado = ObterConvenioSelecionado();

                _servicoConvenioAdminCredito.Remover(convenioSelecionado);

                PreencherControles();
                viewAdminCredito.FocusedRowHandle = _convenioAdminCredito.Count - 1;
                ShowSucessfullMessage();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ViewAdminCredito_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito selectedRow = null;
            try
            {
                if (this.viewAdminCredito.IsValidRowHandle(e.RowHandle))
                    selectedRow = this.viewAdminCredito.GetRow(e.RowHandle) as MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito;

                if (selectedRow == null) return;

                if (selectedRow.Inativo)
                {
                    ((DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs)e).Appearance.BackColor = System.Drawing.Color.OrangeRed;
                }

            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }


        private MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito ObterConvenioSelecionado()
        {
            var convenioSelecionada = this.viewAdminCredito.GetFocusedRow() as MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito.ConvenioAdminCredito;

            var convenio = _servicoConvenioAdminCredito.ObterPor(convenioSelecionada?.Codigo ?? 0);

            if (convenio == null)
                throw new Exception("Nenhuma linha selecionada!");

            return convenio;
        }

        #endregion

    }

}
