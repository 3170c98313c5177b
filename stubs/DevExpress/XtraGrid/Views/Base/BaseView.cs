// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A way of showing a grid's data; it draws into its GridControl when it is the grid's main view.
    /// </summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _updateCount;
        private int _dataUpdateCount;
        private bool _refreshPending;

        public string Name { get; set; } = "";
        public object Tag { get; set; }

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value) return;
                _gridControl = value;
                OnGridControlChanged();
            }
        }

        public object DataSource => GridControl?.DataSource;

        protected bool IsUpdating => _updateCount > 0 || _dataUpdateCount > 0;

        /// <summary>
        /// True while an update is open: the data is then read again when the last update ends.
        /// </summary>
        protected bool DeferRefresh()
        {
            _refreshPending = IsUpdating;
            return _refreshPending;
        }

        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;

        protected void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        protected void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        protected void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        protected void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        protected void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        protected void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);

        protected virtual void OnGridControlChanged()
        {
        }

        /// <summary>
        /// Reads the data source again.
        /// </summary>
        public virtual void RefreshData()
        {
        }

        /// <summary>
        /// Lays the columns out again.
        /// </summary>
        public virtual void LayoutChanged()
        {
        }

        public void BeginUpdate() => _updateCount++;

        public void EndUpdate()
        {
            if (_updateCount > 0) _updateCount--;
            if (IsUpdating) return;
            if (_refreshPending) RefreshData();
            LayoutChanged();
        }

        public void BeginDataUpdate() => _dataUpdateCount++;

        public void EndDataUpdate()
        {
            if (_dataUpdateCount > 0) _dataUpdateCount--;
            RefreshData();
        }

        public void ShowLoadingPanel()
        {
            if (GridControl != null) GridControl.Cursor = Cursors.WaitCursor;
        }

        public void HideLoadingPanel()
        {
            if (GridControl != null) GridControl.Cursor = Cursors.Default;
        }

        public void Focus() => GridControl?.Focus();

        public void BeginInit() => _updateCount++;

        public void EndInit() => EndUpdate();
    }
}
