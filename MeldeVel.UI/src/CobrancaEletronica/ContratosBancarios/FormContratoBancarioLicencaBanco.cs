/*
 * The company picker is filled from the selection list and set to the contract's company. Buscar
 * asks the current-account service for the licences of the chosen company and the contract's bank
 * number, and shows them in a grid with checkbox multi-selection. Each search replaces _licencas,
 * and Importar reads the ticked rows from the view, so a search has to come before OK. Importar
 * changes only the contract object passed in: it appends the licences and sets its company fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using ComboBox = Nampula.UI.ComboBox;
using DataGrid = Nampula.UI.DataGrid;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// Imports into the contract the licences that the licence server holds for a company and the
    /// contract's bank. OK adds the licences ticked in the list (those of a modality the contract
    /// already has are left out) and makes the company the contract's.
    /// </summary>
    public class FormContratoBancarioLicencaBanco : Nampula.UI.Form
    {
        private readonly ContratoBancario _contratoBancario;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly List<EmpresaLocal> _empresas;
        private readonly ComboBox _empresa = new ComboBox();
        private readonly DataGrid _grid = new DataGrid();
        private readonly DevExpress.XtraGrid.Views.Grid.GridView _view = new DevExpress.XtraGrid.Views.Grid.GridView();
        /// <summary>
        /// Replaced on each search and bound as the grid's data source.
        /// </summary>
        private List<ContratoBancarioLicenca> _licencas = new List<ContratoBancarioLicenca>();

        public FormContratoBancarioLicencaBanco(ContratoBancario contratoBancario, IServicoDeContaCorrente servicoDeContaCorrente,
            ITodosOsEnumeradores todosOsEnumeradores, ITodasListaDeSelecao<EmpresaLocal> todasListaDeSelecaoEmpresaLocal)
        {
            _contratoBancario = contratoBancario;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            Text = "Licenças do Banco";
            ClientSize = new System.Drawing.Size(640, 360);

            _empresas = todasListaDeSelecaoEmpresaLocal.ObterPor();
            _empresas.ForEach(e => _empresa.ValidValues.Add(e.Codigo, $"{e.Codigo} - {e.NomeDaEmpresa}"));
            // The contract's loaded EmpresaLocal code is used first, with EmpresaId as the
            // fallback when no EmpresaLocal is set.
            _empresa.Select(contratoBancario.EmpresaLocal?.Codigo ?? contratoBancario.EmpresaId);
            Controls.Add(new StaticText { Text = "Empresa", Location = new System.Drawing.Point(8, 11) });
            _empresa.SetBounds(80, 8, 360, 20);
            Controls.Add(_empresa);
            Botao("Buscar", 448, 6, (s, e) => Buscar());

            _grid.MainView = _view;
            _view.GridControl = _grid;
            _grid.SetBounds(8, 36, 624, 284);
            Controls.Add(_grid);
            var modalidades = todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
            // The modality column is a combo over the enumerator list, so the grid shows the
            // description instead of ModalidadeId. MultiSelecaoComCheckBox supplies the ticked
            // rows that Importar reads.
            _view.DefinirColunasCom<ContratoBancarioLicenca>()
                .IncluirCampo(l => l.ModalidadeId, "Modalidade").ComoCombo(modalidades, m => m.ID.To<int>(), m => m.Description)
                .IncluirCampo(l => l.BancoCodigo, "Banco")
                .IncluirCampo(l => l.CarteiraCodigo, "Carteira")
                .IncluirCampo(l => l.CarteiraNome, "Nome da Carteira")
                .IncluirCampo(l => l.LayoutRemessa, "Layout de Remessa")
                .MultiSelecaoComCheckBox();

            Botao("OK", 8, 328, (s, e) => Importar());
            Botao("Cancelar", 100, 328, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
        }

        /// <summary>
        /// Maps the combo's selected code back to the company object. When no company in the list
        /// matches, it throws with the message shown by the caller.
        /// </summary>
        private EmpresaLocal EmpresaSelecionada() =>
            _empresas.FirstOrDefault(e => e.Codigo == (_empresa.Selected?.Value).To<int>())
            ?? throw new Exception("Por favor informe uma empresa.");

        private void Buscar()
        {
            try
            {
                // The wait cursor is restored in finally, even when the company lookup or the
                // service call fails.
                Cursor = Cursors.WaitCursor;
                _licencas = _servicoDeContaCorrente.ObterLicencaBanco(EmpresaSelecionada(), _contratoBancario.BancoNumero);
                _grid.DataSource = _licencas;
                _view.BestFitColumns();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void Importar()
        {
            try
            {
                // Row handles are turned into their rows, and anything that is not a licence is
                // dropped. Licences of a modality the contract already has are then removed: with
                // a contract on modality 1, ticking rows of modalities 1 and 2 imports only 2. The
                // check runs only against the contract's existing licences, so two ticked rows of
                // the same new modality both pass.
                var selecionadas = _view.GetSelectedRows().Select(r => _view.GetRow(r)).OfType<ContratoBancarioLicenca>()
                    .Where(l => _contratoBancario.Licencas.All(c => c.ModalidadeId != l.ModalidadeId)).ToList();
                if (!selecionadas.Any()) throw new Exception("Selecione uma licença de modalidade que o contrato não tem.");

                var empresa = EmpresaSelecionada();
                // Links each imported licence to this contract by its code.
                selecionadas.ForEach(l => l.ContratoId = _contratoBancario.Codigo);
                _contratoBancario.Licencas.AddRange(selecionadas);
                // The company comes from the combo at OK time, which may differ from the company
                // searched if the user changed it after Buscar.
                _contratoBancario.EmpresaLocal = empresa;
                _contratoBancario.EmpresaId = empresa.Codigo;
                _contratoBancario.EmpresaNome = empresa.NomeDaEmpresa;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Takes a top position because the buttons sit on two rows: Buscar beside the combo, and
        /// OK and Cancel below the grid.
        /// </summary>
        private void Botao(string titulo, int esquerda, int topo, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, topo, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
