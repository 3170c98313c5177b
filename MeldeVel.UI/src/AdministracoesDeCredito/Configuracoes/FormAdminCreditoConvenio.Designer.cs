namespace MeldeVel.UI.AdministracoesDeCredito.Configuracoes
{
    partial class FormAdminCreditoConvenio
    {
        private Nampula.UI.EditText txtID;
        private Nampula.UI.EditText txtDescricao;
        private Nampula.UI.EditDateTime txtDataConvenio;
        private Nampula.UI.CheckBox ckbInativo;
        private Nampula.UI.EditText txtDataInativacao;
        private Nampula.UI.ComboBox cbEntidade;
        private Nampula.UI.EditText txtCodigoConvenio;
        private Nampula.UI.EditText txtDiasVencidos;
        private Nampula.UI.EditText txtOutrasInfo1;
        private Nampula.UI.EditText txtOutrasInfo2;
        private Nampula.UI.EditText txtOutrasInfo3;
        private Nampula.UI.CheckBox cb;
        private Nampula.UI.EditText txtEnderecoEntrega;
        private Nampula.UI.EditText txtEnderecoCobranca;
        private Nampula.UI.ComboBox cbSerieDoCliente;
        private Nampula.UI.ComboBox cbIdentificador;
        private Nampula.UI.ComboBox cbTipoRelatorio;
        private Nampula.UI.CheckBox chkHabilitaOnlineApi;
        private Nampula.UI.StaticText lbVersaoApi;
        private Nampula.UI.ComboBox cbVersaoApi;
        private Nampula.UI.StaticText lbTipoAmbienteApi;
        private Nampula.UI.ComboBox cbTipoAmbienteApi;
        private Nampula.UI.GroupBox gbParamApi;
        private Nampula.UI.EditText edChaveAutenticacao1Api;
        private Nampula.UI.EditText edChaveAutenticacao2Api;
        private Nampula.UI.EditText edChaveAutenticacao3Api;
        private Nampula.UI.EditText edUrlTokenApi;
        private Nampula.UI.EditText edUrlRegistroApi;
        private Nampula.UI.EditText edTokenApi;
        private Nampula.UI.EditDateTime edValidadeTokenApi;
        private Nampula.UI.ComboBox cbCertificadoApi;
        private Nampula.UI.DataGrid grdLayout;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewLayout;
        private Nampula.UI.DataGrid grdEmpresas;
        private DevExpress.XtraGrid.Views.Grid.GridView ViewEmpresas;
        private Nampula.UI.Button btnImportarFiliais;
        private Nampula.UI.Button btnRemover;
        private Nampula.UI.Button cmdOK;
        private Nampula.UI.Button cmdCancelar;

        /// <summary>
        /// The agreement's fields in two columns, the API parameters in their group, the layouts'
        /// and branches' grids below, and the buttons at the foot.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Convênio Administração de Crédito";
            ClientSize = new System.Drawing.Size(900, 720);

            var topo = 12;
            Campo("Código", txtID = new Nampula.UI.EditText(), 12, topo);
            Campo("Entidade", cbEntidade = new Nampula.UI.ComboBox(), 450, topo);
            topo += 26;
            Campo("Descrição", txtDescricao = new Nampula.UI.EditText(), 12, topo);
            Campo("Convênio", txtCodigoConvenio = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Data do Convênio", txtDataConvenio = new Nampula.UI.EditDateTime(), 12, topo);
            Campo("Dias de Boletos Vencidos", txtDiasVencidos = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Data de Inativação", txtDataInativacao = new Nampula.UI.EditText(), 12, topo);
            Marcador(ckbInativo = new Nampula.UI.CheckBox(), "Inativo", 450, topo);
            topo += 26;
            Campo("Outras Informações 1", txtOutrasInfo1 = new Nampula.UI.EditText(), 12, topo);
            Campo("Outras Informações 2", txtOutrasInfo2 = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Outras Informações 3", txtOutrasInfo3 = new Nampula.UI.EditText(), 12, topo);
            Marcador(cb = new Nampula.UI.CheckBox(), "Cadastrar PN da Consulta", 450, topo);
            topo += 26;
            Campo("Endereço de Entrega", txtEnderecoEntrega = new Nampula.UI.EditText(), 12, topo);
            Campo("Endereço de Cobrança", txtEnderecoCobranca = new Nampula.UI.EditText(), 450, topo);
            topo += 26;
            Campo("Série do Cliente", cbSerieDoCliente = new Nampula.UI.ComboBox(), 12, topo);
            Campo("Identificador", cbIdentificador = new Nampula.UI.ComboBox(), 450, topo);
            topo += 26;
            Campo("Tipo de Relatório", cbTipoRelatorio = new Nampula.UI.ComboBox(), 12, topo);
            Marcador(chkHabilitaOnlineApi = new Nampula.UI.CheckBox(), "Habilita Online API", 450, topo);
            chkHabilitaOnlineApi.CheckStateChanged += chkHabilitaOnlineApi_CheckStateChanged;
            topo += 26;
            lbVersaoApi = Campo("Versão da API", cbVersaoApi = new Nampula.UI.ComboBox(), 12, topo);
            lbTipoAmbienteApi = Campo("Tipo de Ambiente", cbTipoAmbienteApi = new Nampula.UI.ComboBox(), 450, topo);
            topo += 30;

            gbParamApi = new Nampula.UI.GroupBox { Text = "Parâmetros da API" };
            gbParamApi.SetBounds(12, topo, 876, 110);
            Controls.Add(gbParamApi);
            Campo("Chave 1", edChaveAutenticacao1Api = new Nampula.UI.EditText(), 8, 20, gbParamApi);
            Campo("URL do Token", edUrlTokenApi = new Nampula.UI.EditText(), 438, 20, gbParamApi);
            Campo("Chave 2", edChaveAutenticacao2Api = new Nampula.UI.EditText(), 8, 46, gbParamApi);
            Campo("URL do Processo", edUrlRegistroApi = new Nampula.UI.EditText(), 438, 46, gbParamApi);
            Campo("Chave 3", edChaveAutenticacao3Api = new Nampula.UI.EditText(), 8, 72, gbParamApi);
            Campo("Token", edTokenApi = new Nampula.UI.EditText(), 438, 72, gbParamApi);
            topo += 116;
            Campo("Validade do Token", edValidadeTokenApi = new Nampula.UI.EditDateTime(), 12, topo);
            Campo("Certificado", cbCertificadoApi = new Nampula.UI.ComboBox(), 450, topo);
            topo += 30;

            grdLayout = new Nampula.UI.DataGrid();
            ViewLayout = new DevExpress.XtraGrid.Views.Grid.GridView();
            ViewLayout.GridControl = grdLayout;
            grdLayout.MainView = ViewLayout;
            grdLayout.SetBounds(12, topo, 876, 150);
            Controls.Add(grdLayout);
            topo += 156;

            grdEmpresas = new Nampula.UI.DataGrid();
            ViewEmpresas = new DevExpress.XtraGrid.Views.Grid.GridView();
            ViewEmpresas.GridControl = grdEmpresas;
            grdEmpresas.MainView = ViewEmpresas;
            grdEmpresas.SetBounds(12, topo, 780, 110);
            Controls.Add(grdEmpresas);
            btnImportarFiliais = Botao("Importar", 798, topo, btnImportarFiliais_Click);
            btnRemover = Botao("Remover", 798, topo + 30, btnRemover_Click);
            topo += 120;

            cmdOK = Botao("OK", 12, topo, cmdOK_Click);
            cmdCancelar = Botao("Cancelar", 104, topo, cmdCancelar_Click);
        }

        private Nampula.UI.StaticText Campo(string titulo, System.Windows.Forms.Control campo, int esquerda, int topo,
            System.Windows.Forms.Control dono = null)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 150, 18);
            campo.SetBounds(esquerda + 155, topo, 270, 20);
            (dono ?? this).Controls.Add(rotulo);
            (dono ?? this).Controls.Add(campo);
            return rotulo;
        }

        private void Marcador(System.Windows.Forms.CheckBox marcador, string titulo, int esquerda, int topo)
        {
            marcador.Text = titulo;
            marcador.SetBounds(esquerda + 155, topo, 270, 20);
            Controls.Add(marcador);
        }

        private Nampula.UI.Button Botao(string titulo, int esquerda, int topo, System.EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, topo, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
            return botao;
        }
    }
}
