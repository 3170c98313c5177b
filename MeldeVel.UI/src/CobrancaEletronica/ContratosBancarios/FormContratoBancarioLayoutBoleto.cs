/*
 * The constructor picks the layout record and copies its bytes into _formato. EditarLayout and
 * ImportarLayout replace _formato, and only Salvar writes it back to the record. The name and
 * description boxes are read only at save time. EditarLayout starts from _formato when it holds
 * bytes, and otherwise from the standard layout fetched by the contract's layout name, so the
 * first edit of a new copy begins from the standard layout. Salvar stores nothing until there are
 * bytes, then updates or inserts depending on whether the record already has a code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.RelatoriosDesingner;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Inicializacao;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// Edits the contract's own copy of its slip layout. The layout chosen on the contract is
    /// edited in place when it is already one of the contract's; otherwise the standard layout of
    /// that name is copied under a new name. OK stores the layout with the contract, which then
    /// offers it among its slip layouts.
    /// </summary>
    public class FormContratoBancarioLayoutBoleto : Nampula.UI.Form
    {
        private readonly ContratoBancario _contratoBancario;
        private readonly ContratoBancarioLayoutBoleto _layout;
        private readonly EditText _nome = new EditText();
        private readonly EditText _descricao = new EditText();
        /// <summary>
        /// Working bytes of the layout, null until the record has a format or the user edits or
        /// imports one; the record is changed only in Salvar, so Cancel discards the edits.
        /// </summary>
        private byte[] _formato;

        public FormContratoBancarioLayoutBoleto(ContratoBancario contratoBancario, BoFormMode modo)
        {
            _contratoBancario = contratoBancario;
            FormMode = modo;
            Text = "Layout do Boleto";
            ClientSize = new System.Drawing.Size(480, 130);

            // The match is by NomeFormato against the contract's LayoutDoBoleto. With no match,
            // for a layout named "Padrão" the new record is named "Padrão Personalizado", is
            // described as "Padrão" and has code 0.
            _layout = contratoBancario.LayoutsBoleto.FirstOrDefault(l => l.NomeFormato == contratoBancario.LayoutDoBoleto)
                      ?? new ContratoBancarioLayoutBoleto
                      {
                          ContratoCodigo = contratoBancario.Codigo,
                          NomeFormato = contratoBancario.LayoutDoBoleto + " Personalizado",
                          Descricao = contratoBancario.LayoutDoBoleto
                      };
            _formato = _layout.Formato;

            Campo("Nome", _nome, 8, _layout.NomeFormato);
            Campo("Descrição", _descricao, 34, _layout.Descricao);

            Botao("OK", 8, (s, e) => Salvar());
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
            Botao("Editar Layout", 294, (s, e) => EditarLayout());
            Botao("Importar Layout", 386, (s, e) => ImportarLayout());
        }

        private void EditarLayout()
        {
            try
            {
                // Existing bytes are wrapped in a stream so the designer always receives a stream,
                // whichever source is used.
                var formato = _formato != null
                    ? new MemoryStream(_formato)
                    : this.Resolve<IImpressaoBoleto>().ObterLayoutDeBoleto(_contratoBancario.LayoutDoBoleto);
                // The using statement disposes whichever stream was chosen. If the designer
                // throws, _formato keeps its previous bytes.
                using (formato)
                    _formato = this.Resolve<ITodosOsRelatorioDesigner>().EditarLayoutRelatorio(formato, _nome.Text).ToArray();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ImportarLayout()
        {
            try
            {
                using (var arquivo = new OpenFileDialog { Filter = "Layout (*.frx)|*.frx|Todos (*.*)|*.*" })
                {
                    // The bytes are replaced only when the dialog returns OK. The file's content
                    // is taken as it is, whatever extension was picked.
                    if (arquivo.ShowDialog(this) == DialogResult.OK)
                        _formato = File.ReadAllBytes(arquivo.FileName);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// A new layout is read back with the contract's others, so that it has its code before
        /// the contract is saved again.
        /// </summary>
        private void Salvar()
        {
            try
            {
                // The name is required and is trimmed before it is stored; the description is
                // stored as typed.
                if (string.IsNullOrWhiteSpace(_nome.Text)) throw new Exception("Informe o nome do layout.");
                if (_formato == null) throw new Exception("Edite ou importe o layout antes de salvá-lo.");

                _layout.NomeFormato = _nome.Text.Trim();
                _layout.Descricao = _descricao.Text;
                _layout.Formato = _formato;

                var todosOsLayouts = this.Resolve<ITodosOsContratoBancarioLayoutBoleto>();
                // A code above zero means the record is already stored and is updated; a new copy
                // still has code 0 and is inserted.
                if (_layout.Codigo > 0)
                {
                    todosOsLayouts.Atualizar(new List<ContratoBancarioLayoutBoleto> { _layout });
                }
                else
                {
                    todosOsLayouts.Incluir(new List<ContratoBancarioLayoutBoleto> { _layout });
                    _contratoBancario.LayoutsBoleto = todosOsLayouts.ObterPorContrato(_contratoBancario.Codigo);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Each field is placed at an explicit top position, with its label 3 pixels lower, in a
        /// column at x = 100 that is 372 wide.
        /// </summary>
        private void Campo(string titulo, EditText campo, int topo, string valor)
        {
            Controls.Add(new StaticText { Text = titulo, Location = new System.Drawing.Point(8, topo + 3) });
            campo.SetBounds(100, topo, 372, 20);
            campo.Text = valor;
            Controls.Add(campo);
        }

        /// <summary>
        /// All four buttons share the row at y = 98 and are told apart only by their left edge.
        /// </summary>
        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 98, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
