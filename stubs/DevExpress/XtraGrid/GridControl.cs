// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A grid on a DataGridView; its main view decides the columns and reads the data source.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = -2147483648;
        public const int NewItemRowHandle = -2147483647;
        public const int AutoFilterRowHandle = -2147483646;

        private BaseView _mainView;
        private object _dataSource;
        private int _initCount;
        private bool _resizedWhileHidden;

        public GridControl()
        {
            Table = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                BackgroundColor = System.Drawing.SystemColors.Window,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            Controls.Add(Table);
            Table.KeyDown += (sender, e) => ProcessGridKey?.Invoke(this, e);
            // Mono lays the table's scroll bars out only while they show: a grid resized on a hidden page gets them laid out when shown.
            Table.SizeChanged += (sender, e) => _resizedWhileHidden |= Table.IsHandleCreated && !Table.Visible;
            Table.VisibleChanged += (sender, e) =>
            {
                if (!Table.Visible || !_resizedWhileHidden) return;
                _resizedWhileHidden = false;
                Table.PerformLayout();
            };
            Size = new System.Drawing.Size(400, 200);
        }

        /// <summary>
        /// The table the main view draws on.
        /// </summary>
        public DataGridView Table { get; }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public ViewRepositoryCollection Views => ViewCollection;
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public bool UseEmbeddedNavigator { get; set; }

        public event KeyEventHandler ProcessGridKey;
        public event EventHandler DataSourceChanged;

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                if (_mainView == value) return;
                (_mainView as GridView)?.Detach();
                _mainView = value;
                if (_mainView == null) return;
                if (!ViewCollection.Contains(_mainView)) ViewCollection.Add(_mainView);
                _mainView.GridControl = this;
                if (_initCount == 0) (_mainView as GridView)?.Attach(Table);
            }
        }

        public BaseView FocusedView
        {
            get => MainView;
            // Setting FocusedView replaces MainView in this stub, unlike DevExpress, where it only
            // moves focus between the grid's views and leaves MainView as it is.
            set => MainView = value;
        }

        public BaseView DefaultView => MainView;

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
                MainView?.RefreshData();
            }
        }

        public string DataMember { get; set; } = "";

        public void RefreshDataSource() => MainView?.RefreshData();

        public void ForceInitialize() => EndInit();

        public void BeginUpdate() => MainView?.BeginUpdate();

        public void EndUpdate() => MainView?.EndUpdate();

        public void BeginInit() => _initCount++;

        public void EndInit()
        {
            if (_initCount > 0) _initCount--;
            if (_initCount == 0) (MainView as GridView)?.Attach(Table);
        }
    }
}
