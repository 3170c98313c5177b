
using System;
using DevExpress.XtraEditors;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.ConciliacaoDeCartao.Extensoes
{
    /// <summary>
    /// Reads the entry picked in a combo filled with PreencherComboCom: its object, or its code.
    /// </summary>
    public static class ExtensoesParaCombo
    {
        public static T ObterSelecionadoGenerico<T>(this ComboBoxEdit combo) => combo.ObterSelecionado<T>();

        public static T ObterCodigoGenerico<T>(this ComboBoxEdit combo) => combo.ObterCodigo<T>();
    }
}
