
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.DDAs;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// Fills a combo from a list, and reads or sets the entry by its code.
    /// </summary>
    public static class ExtensoesDoCombo
    {
        public static void PreencherComboCom<T>(this ComboBoxEdit combo, IEnumerable<T> colecao, Func<T, object> chave, Func<T, string> descricao)
        {
            combo.Properties.Items.Clear();
            combo.EditValue = null;
            foreach (var item in colecao)
                combo.Properties.Items.Add(new ItemDoCombo(chave(item), descricao(item), item));
        }

        /// <summary>
        /// The code of the entry picked, converted; the type's default when none is.
        /// </summary>
        public static TCodigo ObterCodigo<TCodigo>(this ComboBoxEdit combo)
        {
            if (!(combo.EditValue is ItemDoCombo item) || item.Codigo == null) return default(TCodigo);
            var tipo = Nullable.GetUnderlyingType(typeof(TCodigo)) ?? typeof(TCodigo);
            return (TCodigo)(tipo.IsEnum ? Enum.ToObject(tipo, item.Codigo) : Convert.ChangeType(item.Codigo, tipo));
        }

        /// <summary>
        /// Picks the entry whose code equals the one given (compared as text); none when there is none.
        /// </summary>
        public static void AtribuirElementoPorCodigo(this ComboBoxEdit combo, object codigo)
        {
            combo.EditValue = combo.Properties.Items.OfType<ItemDoCombo>()
                .FirstOrDefault(i => Convert.ToString(i.Codigo) == Convert.ToString(codigo));
        }

        /// <summary>
        /// The object of the entry picked, or the type's default.
        /// </summary>
        public static T ObterSelecionado<T>(this ComboBoxEdit combo) =>
            combo.EditValue is ItemDoCombo item && item.Item is T objeto ? objeto : default(T);

        public static void PreencherComboDeStatusDDA(this ComboBoxEdit combo, IEnumerable<StatusDaDda> status) =>
            combo.PreencherComboCom(status, s => s.Codigo, s => s.Descricao);

        public static void PreencherComboDeTiposDeMeioDePagamentos(this ComboBoxEdit combo, IEnumerable<TipoDeMeioDePagamento> meiosDePagamento) =>
            combo.PreencherComboCom(meiosDePagamento, m => m.Codigo, m => m.Descricao);
    }
}
